// A stand-in for the Unity engine: the immediate-mode GUI, drawn as text, whose controls the host may operate.
using System.Collections.Generic;

namespace UnityEngine {
	public enum FontStyle { Bold = 1 }

	public sealed class RectOffset {
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public sealed class GUIStyle {
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public bool wordWrap { get; set; }
		public RectOffset padding { get; set; } = new RectOffset();
		public float lineHeight { get { return fontSize > 0 ? fontSize + 4 : 17; } }
	}

	public sealed class GUISkin : Object {
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle textField { get; set; } = new GUIStyle();
		public GUIStyle window { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption { }

	public class GUIUtility {
		public static int hotControl { get; set; }
	}

	public class GUI {
		public delegate void WindowFunction(int id);

		static readonly List<string> lines = new List<string>();
		static readonly List<string> line = new List<string>();
		static string lastLabel;
		static string target;
		static string targetText;

		public static Color backgroundColor { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();

		public static void DragWindow() { }

		/// <summary>
		/// What the last frame showed, a line for each horizontal group.
		/// </summary>
		public static string screenText { get; private set; } = "";

		/// <summary>
		/// Whether the control that the host operated was shown in the last frame.
		/// </summary>
		public static bool operated { get; private set; }

		/// <summary>
		/// The host operates a control in the coming frame: the one whose own text is control, or else the first after the label control;
		/// text goes into a text field or a slider.
		/// </summary>
		public static void Operate(string control, string text) {
			target = control;
			targetText = text;
		}

		internal static void beginFrame() {
			operated = false;
		}

		/// <summary>
		/// After the pass that handles the host's operation, the pass that draws what the frame shows.
		/// </summary>
		internal static void repaint() {
			target = null;
			line.Clear();
			lines.Clear();
		}

		internal static void endFrame() {
			endLine();
			screenText = string.Join("\n", lines);
		}

		internal static void endLine() {
			if (line.Count > 0) lines.Add(string.Join(" ", line));
			line.Clear();
			lastLabel = null;
		}

		internal static void label(string text) {
			line.Add(text);
			lastLabel = text;
		}

		/// <summary>
		/// Shows a control; the host's text (or "") when the host operates it, else null.
		/// </summary>
		internal static string control(string shown, string ownText) {
			line.Add(shown);
			if (target == null || (target != ownText && target != lastLabel)) return null;
			target = null;
			operated = true;
			return targetText ?? "";
		}
	}

	public class GUILayout {
		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.endLine(); }
		public static void EndHorizontal() { GUI.endLine(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.endLine(); }
		public static void EndVertical() { GUI.endLine(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.label(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.label(text); }
		public static void Box(Texture image, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.control("[" + text + "]", text) != null; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(text); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(image.name); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) {
			return GUI.control(((value ? "[x] " : "[ ] ") + text).TrimEnd(), text) != null ? !value : value;
		}

		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) {
			var typed = GUI.control("<" + text + ">", null);
			return typed == null ? text : typed.Substring(0, System.Math.Min(typed.Length, maxLength));
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			float typed;
			return float.TryParse(GUI.control("<" + value + ">", null), out typed) ? Mathf.Max(leftValue, Mathf.Min(rightValue, typed)) : value;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) {
			for (int i = 0; i < texts.Length; i++) {
				if (GUI.control("[" + texts[i] + "]", texts[i]) != null) selected = i;
			}
			return selected;
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) {
			GUI.endLine();
			GUI.label("== " + text + " ==");
			GUI.endLine();
			func(id);
			GUI.endLine();
			return new Rect(screenRect.x, screenRect.y, Mathf.Max(screenRect.width, 1), Mathf.Max(screenRect.height, 1));
		}
	}
}
