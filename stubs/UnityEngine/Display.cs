// Stand-in for the Unity engine (UnityEngine): what a window shows and takes in. GUI and GUILayout record
// what each frame draws; a button is true once when the pending click names it; GL records lines; input
// is what the host sets.
using System;

namespace UnityEngine
{
	public enum KeyCode { F4, M, K, L, KeypadPlus, KeypadMinus }
	public enum FontStyle { Normal }
	public enum TextAnchor { UpperLeft }

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class Material : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int cullingMask = -1;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public static Camera main => (Camera)Array.Find(FindObjectsOfType(typeof(Camera)), c => ((Camera)c).enabled && ((Camera)c).tag == "MainCamera");
		public static Camera mainCamera => main;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public static class Screen
	{
		/// <summary>
		/// This stub fixes the size at 1024 by 768, while Unity gives the actual screen or window
		/// size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
		/// <summary>
		/// These are only stored here; in Unity, setting them shows, hides or locks the system
		/// cursor.
		/// </summary>
		public static bool showCursor = true, lockCursor;
	}

	public static class Input
	{
		static GameInstance i => GameInstance.Current;
		public static bool GetKeyDown(KeyCode key) => i.down.Contains(key.ToString());
		public static bool GetMouseButtonDown(int button) => i.down.Contains("mouse" + button);
		public static bool GetButton(string name) => i.held.Contains(name) || i.down.Contains(name);
		public static bool GetButtonDown(string name) => i.down.Contains(name);
		public static float GetAxis(string name) => i.axes.TryGetValue(name, out float v) ? v : 0;
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { text = image?.name; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		/// <summary>
		/// Any name gives a new default style in this stub, while Unity looks the name up in the
		/// current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) => new GUIStyle();
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Matrix4x4 matrix;
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		// Records a line of what the window shows; a colour other than white is named.
		internal static void Draw(string kind, string text)
		{
			if (!string.IsNullOrEmpty(text))
				GameInstance.Current.drawn.Add(kind + ": " + text + (color.Equals(Color.white) ? "" : " " + color));
		}

		internal static bool Click(string text)
		{
			Draw("button", text);
			if (GameInstance.Current.click != text) return false;
			GameInstance.Current.click = null;
			return true;
		}

		public static void Label(Rect r, string text) => Draw("label", text);
		public static void Label(Rect r, GUIContent content, GUIStyle style) => Draw("label", content.text);
		public static bool Button(Rect r, string text) => Click(text);

		public static string TextField(Rect r, string text)
		{
			GameInstance i = GameInstance.Current;
			text = i.typed ?? text ?? string.Empty;
			i.typed = null;
			i.drawn.Add("textfield: " + text);
			return text;
		}

		public static Rect Window(int id, Rect r, WindowFunction func, string title)
		{
			Draw("window", title);
			func(id);
			return r;
		}
	}

	public class GUILayoutOption { }

	public static class GUILayout
	{
		/// <summary>
		/// Layout calls place nothing in this stub, and only the Label and Button calls record
		/// anything; Unity arranges controls in areas, rows, columns and scroll views.
		/// </summary>
		public static void BeginArea(Rect r, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static Vector2 BeginScrollView(Vector2 position, params GUILayoutOption[] options) => position;
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static void Label(string text, params GUILayoutOption[] options) => GUI.Draw("label", text);
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw("label", content.text);
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Click(text);
	}

	public static class GL
	{
		public const int LINES = 1;
		static Color current;
		static Vector3? start;

		public static void Begin(int mode) => start = null;
		public static void Color(Color c) => current = c;
		public static void End() { }

		public static void Vertex(Vector3 v)
		{
			if (start == null)
			{
				start = v;
				return;
			}
			GameInstance.Current.lines.Add((start.Value, v, current));
			start = null;
		}
	}
}
