using UnityEngine;

//## Les classes de ce fichier sont appelées dans le fichier "AdvancedLabel.cs".
//## Elles servent pour créer des parametres que l'on peut ensuite insérer pour modifier le text (taille, style, couleur, etc...) ##

//## Un parametre applique sa valeur au style avant l'ecriture du texte (Update), puis remet l'ancienne (Backup)
public interface ILabelParameter {
  /// <summary>
  /// Update must save the current value before overwriting it, and Backup restores it. Each
  /// instance keeps a single saved value between the two calls.
  /// </summary>
  void Update( GUIStyle style );
  void Backup( GUIStyle style );
}

[System.Serializable]
public class NewFont: ILabelParameter {
  public Font font;
  public Font backupFont;
  
  /// <summary>
  /// The backup field only holds a meaningful value between Update and Backup.
  /// </summary>
  public NewFont( Font _font ) { font=_font; }
  
  public virtual void Backup( GUIStyle style) { style.font = backupFont; }
  public virtual void Update( GUIStyle style ) { backupFont = style.font; style.font = font; }
}

[System.Serializable]
public class NewFontSize: ILabelParameter {
  public int fontSize;
  public int backupFontSize;
  
  public NewFontSize( int _fontSize ) { fontSize=_fontSize; }
  
  public virtual void Backup( GUIStyle style) { style.fontSize = backupFontSize; }
  public virtual void Update( GUIStyle style ) { backupFontSize = style.fontSize; style.fontSize = fontSize; }
}

[System.Serializable]
public class NewFontStyle: ILabelParameter {
  public FontStyle fontStyle;
  public FontStyle backupFontStyle;
  
  public NewFontStyle( FontStyle _fontStyle ) { fontStyle=_fontStyle; }
  
  public virtual void Backup( GUIStyle style) { style.fontStyle = backupFontStyle; }
  public virtual void Update( GUIStyle style ) { backupFontStyle = style.fontStyle; style.fontStyle = fontStyle; }
}

[System.Serializable]
public class NewColor: ILabelParameter {
  public Color color;
  // Pour que cette classe fonctionne, il faudrait que je puisse avoir acces aux parametres clefs du GUIstyle, mais ces attributs sont tous en "lecture seule". C'est bete.
  // Pour contourner ce probleme, on sauvegarde la couleur avant de la changer, pour la retablir une fois qu'on a ecrit le texte en utilisant un parametre de couleur.
  public Color backupColor;
  public NewColor( Color _color ) { color=_color; }
  
  /// <summary>
  /// This changes the global GUI.color and ignores the style, so it affects everything drawn until
  /// Backup runs.
  /// </summary>
  public virtual void Backup( GUIStyle style) { GUI.color = backupColor; }
  public virtual void Update( GUIStyle style ) { backupColor = GUI.color; GUI.color = color; }
}

[System.Serializable]
public class NewAlignement: ILabelParameter {
  public TextAnchor alignment;
  public TextAnchor backupAlignment;

  public NewAlignement( TextAnchor _alignment ) { alignment=_alignment; }
  
  public virtual void Backup( GUIStyle style) { style.alignment = backupAlignment; }
  /// <summary>
  /// Same save-then-set order as the other parameters.
  /// </summary>
  public virtual void Update( GUIStyle style ) { backupAlignment = style.alignment; style.alignment = alignment; }  
}
