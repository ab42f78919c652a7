/*
 * Draws a Unity GUI label while a set of ILabelParameter objects temporarily change its style. The
 * overloads build a GUIContent from a string or texture, default the style to GUI.skin.label, and
 * pass everything to one of two core methods. One core method draws into a fixed Rect and the
 * other into the automatic layout. Both call Update on every parameter, draw the label, then call
 * Backup on every parameter.
 */
using UnityEngine;

public static class AdvancedLabel {
  /// <summary>
  /// Only this overload takes params, so it accepts a loose list of parameters. Every other
  /// overload needs an explicit array, and a null array makes the foreach throw, so pass an empty
  /// array when nothing should change.
  /// </summary>
  public static void Draw( Rect r, string txt, params ILabelParameter[] parameters ) {
    Draw( r, new GUIContent(txt), GUI.skin.label, parameters );
  }
  public static void Draw( Rect r, Texture2D tex, ILabelParameter[] parameters ) {
    Draw( r, new GUIContent(tex), GUI.skin.label, parameters );
  }
  public static void Draw( Rect r, GUIContent content, ILabelParameter[] parameters ) {
    Draw( r, content, GUI.skin.label, parameters );
  }
  public static void Draw( Rect r, string txt, GUIStyle style, ILabelParameter[] parameters ) {
    Draw( r, new GUIContent(txt), style, parameters );
  }
  public static void Draw( Rect r, Texture2D tex, GUIStyle style, ILabelParameter[] parameters ) {
    Draw( r, new GUIContent(tex), style, parameters );
  }
  /// <summary>
  /// The parameters change the passed style object itself, often the shared GUI.skin.label. Backup
  /// must therefore run after the draw, or every later label drawn with that style keeps the
  /// changed font, size or alignment.
  /// </summary>
  public static void Draw( Rect r, GUIContent content, GUIStyle style, ILabelParameter[] parameters ) {
    foreach( ILabelParameter p in parameters )
      p.Update( style );
    GUI.Label( r, content, style );
    foreach( ILabelParameter p in parameters )
      p.Backup( style );
  }

  /// <summary>
  /// The first six DrawLayout overloads take no layout options and pass null. The next six forward
  /// the caller's GUILayoutOption array.
  /// </summary>
  public static void DrawLayout( string txt, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(txt), GUI.skin.label, null, parameters );
  }
  public static void DrawLayout( Texture2D tex, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(tex), GUI.skin.label, null, parameters );
  }
  public static void DrawLayout( GUIContent content, ILabelParameter[] parameters ) {
    DrawLayout( content, GUI.skin.label, null, parameters );
  }
  public static void DrawLayout( string txt, GUIStyle style, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(txt), style, null, parameters );
  }
  public static void DrawLayout( Texture2D tex, GUIStyle style, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(tex), style, null, parameters );
  }
  public static void DrawLayout( GUIContent content, GUIStyle style, ILabelParameter[] parameters ) {
    DrawLayout( content, style, null, parameters );
  }
  
  public static void DrawLayout( string txt, GUILayoutOption[] options, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(txt), GUI.skin.label, options, parameters );
  }
  public static void DrawLayout( Texture2D tex, GUILayoutOption[] options, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(tex), GUI.skin.label, options, parameters );
  }
  public static void DrawLayout( GUIContent content, GUILayoutOption[] options, ILabelParameter[] parameters ) {
    DrawLayout( content, GUI.skin.label, options, parameters );
  }
  public static void DrawLayout( string txt, GUIStyle style, GUILayoutOption[] options, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(txt), style, options, parameters );
  }
  public static void DrawLayout( Texture2D tex, GUIStyle style, GUILayoutOption[] options, ILabelParameter[] parameters ) {
    DrawLayout( new GUIContent(tex), style, options, parameters );
  }
  /// <summary>
  /// Follows the same Update, draw, Backup order as the Rect version. The label's position and size
  /// come from GUILayout and the options instead of a Rect.
  /// </summary>
  public static void DrawLayout( GUIContent content, GUIStyle style, GUILayoutOption[] options, ILabelParameter[] parameters ) {
    foreach( ILabelParameter p in parameters )
      p.Update( style );
    GUILayout.Label( content, style, options );
    foreach( ILabelParameter p in parameters )
      p.Backup( style );
  }
}
