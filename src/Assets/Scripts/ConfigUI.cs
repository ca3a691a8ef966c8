/*
 * Builds an immediate-mode settings panel from a static, ordered collection of ConfigField
 * entries, plus a file browser for CSV fields and an RGBA slider color picker. Init creates the
 * three windows and their draw delegates, and it must run before renderGUI, which draws them.
 * Fields are registered through addConfigField or addSeparator. The settings window lays fields
 * out in columns split at separators and edits each field's value in place, while Apply passes
 * changed values through each field's applyChanges. UIWindow places a window once, on the first
 * render where automatic layout gives it a nonzero size.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.IO;

public enum UIWIndowPosition
{
	Center,
	Bottom,
	None
}

/// <summary>
/// Flags that can be combined, so FullWidth | FullHeight stretches a window both ways.
/// </summary>
public enum UIWIndowSize : short
{
	None = 0,
	FullWidth = 1 << 0,
	FullHeight = 1 << 1
}

/// <summary>
/// Wraps GUILayout.Window with a visibility switch and a one-time placement and stretch step driven
/// by position and size.
/// </summary>
public class UIWindow
{

	public Rect rect;
	GUI.WindowFunction function;
	public bool visible;
	public UIWIndowPosition position = UIWIndowPosition.None;

	string title;
	int id;

	public UIWIndowSize size;

	public UIWindow (Rect initRect, GUI.WindowFunction function, string title) {
		rect = initRect;
		this.function = function;
		this.title = title;
		// The id is fixed for the window's lifetime and passed to GUILayout.Window on every
		// render, so the same window is tracked from pass to pass.
		this.id = Mathf.FloorToInt(UnityEngine.Random.value * int.MaxValue); 
	}

	public void render (GUIStyle style = null) {
		if(!visible) {
			return;
		}

		if(style == null) {
			style = GUI.skin.window;
		}

		// A 0x0 rect lets GUILayout size the window to its content. Placement below runs only on
		// the pass where the rect was 0x0 before layout and nonzero after it, so later renders
		// leave a dragged window where it is.
		bool shouldPositionWindow = rect.width == rect.height && rect.width == 0;

		rect = GUILayout.Window (id, rect, function, title, style);

		if(shouldPositionWindow) {
			// If layout still returns a 0x0 rect, placement waits for a later render, because the
			// rect stays 0x0.
			bool resetShouldPositionWindow = rect.width != rect.height || rect.width != 0;
			if(resetShouldPositionWindow) {
				if(position == UIWIndowPosition.Center) {
					// For example, on an 800x600 screen a 200x100 window gets x = 300 and y = 250.
					rect.x = (Screen.width - rect.width) / 2;
					rect.y = (Screen.height - rect.height) / 2;
				} else if(position == UIWIndowPosition.Bottom) {
					rect.y = Screen.height - rect.height;
				}
				// Stretching happens after positioning, so a Bottom window keeps its x and only
				// its width changes.
				if((size & UIWIndowSize.FullWidth) == UIWIndowSize.FullWidth) {
					rect.width = Screen.width;
				}
				if((size & UIWIndowSize.FullHeight) == UIWIndowSize.FullHeight) {
					rect.height = Screen.height;
				}
			}
		}
	}
}

public class UIOpenFileWindow : UIWindow
{
	public ConfigField fileField;
	/// <summary>
	/// Holds the last path chosen for each CSV field, and the settings window uses it as that
	/// field's button caption.
	/// </summary>
	public System.Collections.Generic.Dictionary<ConfigField, string> selectedFiles = new System.Collections.Generic.Dictionary<ConfigField, string>();
	public Vector2 scrollLocation = Vector2.zero;

	public UIOpenFileWindow(Rect initRect, GUI.WindowFunction function) : base(initRect, function, "Select a file") {

	}	
}

public class UIColorPickerWindow : UIWindow
{
	public ConfigField colorField;
	public UIColorPickerWindow(Rect initRect, GUI.WindowFunction function) : base(initRect, function, "Select a color") {
		
	}	
}

public class UIAlertWindow : UIWindow
{
	public UIAlertWindow(Rect initRect, GUI.WindowFunction function) : base(initRect, function, "!") {
		this.position = UIWIndowPosition.Center;
	}	
}

public class ConfigUI
{

	/// <summary>
	/// Keyed by field name; insertion order sets the drawing order in the settings window.
	/// </summary>
	public static System.Collections.Specialized.OrderedDictionary fields = new System.Collections.Specialized.OrderedDictionary();
	
	public static UIWindow settingsWindow;
	public static UIOpenFileWindow fileWindow;
	public static UIColorPickerWindow colorPickerWindow;
	public static readonly int fontSize = 12;

	private static Texture2D infoButtonTexture;

	private static FileWindowDirectory currentFileWindowDirectory = new FileWindowDirectory(".", "*.csv");

	public static void Init() {
		GUI.WindowFunction settingsWindowFunction = delegate(int id)
		{
			// These are the shared skin styles themselves, so font changes here affect any GUI
			// drawn with GUI.skin afterwards.
			var labelStyle = GUI.skin.label;
			labelStyle.wordWrap = false;
			labelStyle.fontSize = fontSize;
			var textFieldStyle = GUI.skin.textField;
			textFieldStyle.fontSize = fontSize;
			var buttonStyle = GUI.skin.button;
			buttonStyle.fontSize = fontSize;
			buttonStyle.fontStyle = FontStyle.Bold;
			
			GUILayout.BeginHorizontal();
			
			var columnCount = 0;
			foreach(DictionaryEntry kvp in fields) {
				var field = (ConfigField)kvp.Value;
				// The first field opens a column, and each separator closes the current column and
				// opens a new one after flexible space. The post-increment test calls EndVertical
				// only when a column is already open. Example: A, separator, B gives the columns
				// [A] and [separator, B].
				if(columnCount == 0 || field is SeparatorConfigField) {
					if(columnCount++ > 0) {
						GUILayout.EndVertical();
					}
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical();
				}

				// The info button toggles the credits. If a Credits object exists, it and its
				// camera are destroyed and settings reappear; otherwise CreditsScene loads
				// additively and settings hide. The texture is loaded once, on first use.
				if(field is InfoButtonConfigField) {

					if(infoButtonTexture == null) {
						infoButtonTexture = Resources.Load<Texture2D>("3dmw_info");
					}

					GUILayout.FlexibleSpace();
					if(GUILayout.Button(infoButtonTexture)) {
						if(GameObject.Find("Credits")) {
							GameObject.Destroy(GameObject.Find("CreditsCamera"));
							GameObject.Destroy(GameObject.Find("Credits"));
							settingsWindow.visible = true;
						} else {
							Application.LoadLevelAdditive("CreditsScene");
							settingsWindow.visible = false;
						}
					}
				}

				// Fields without a currentValue delegate get no row, though they can still open a
				// column or show the info button.
				if(field.currentValue == null) {
					continue;
				}

				GUILayout.BeginHorizontal();
				
				GUILayout.Label(field.title, labelStyle);
				
				GUILayout.FlexibleSpace();
				
				// The editor is chosen by the runtime type of value. A value of any other type
				// gets only its label.
				if(field.value is bool) {
					field.value = GUILayout.Toggle((bool)field.currentValue(), "");
					
				} else if(field.value is CSVParserField) {
					
					var buttonTitle = "Load a CSV";
					if(fileWindow.selectedFiles.ContainsKey(field)) {
						buttonTitle = Path.GetFileName(fileWindow.selectedFiles[field]);
					}
					if(GUILayout.Button(buttonTitle, buttonStyle)) {
						fileWindow.visible = true;
						fileWindow.fileField = field;
					}
					
				} else if(field.value.GetType() == typeof(float)) {
					
					// When the float prints as a whole number (3 prints as "3"), ".0" is appended
					// so it shows as "3.0". The text is rebuilt from field.value on each pass, so
					// an edit that fails to parse is shown once and then reverts.
					uint value = 0;
					var originalText = Convert.ToString(field.value);
					if(UInt32.TryParse (originalText, out value)) {
						originalText += ".0";
					}
					var text = GUILayout.TextField(originalText, 32, textFieldStyle, GUILayout.MinWidth(60));
					
					float floatValue = 0;
					if(Single.TryParse(text, out floatValue)) {
						field.value = floatValue;
					}
					
				} else if(field.value.GetType() == typeof(uint)) {
					var text = GUILayout.TextField(Convert.ToString(field.value), 32, textFieldStyle, GUILayout.MinWidth(60));
					
					uint intValue = 0;
					if(UInt32.TryParse(text, out intValue)) {
						field.value = intValue;
					}
					
				} else if(field.value.GetType() == typeof(Color)) {
					if(GUILayout.Button("Pick", buttonStyle)) {
						colorPickerWindow.visible = true;
						colorPickerWindow.colorField = field;
					}
				}
				
				GUILayout.EndHorizontal();
			}
			// With no fields, no column was opened, and nothing needs closing.
			if(columnCount > 0) {
				GUILayout.EndVertical();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			// Only fields flagged as changed with a non-null value are passed through
			// applyChanges, whose result replaces the value.
			if(GUILayout.Button("Apply", buttonStyle)) {
				foreach(DictionaryEntry kvp in fields) {
					var field = (ConfigField)kvp.Value;
					if(!field.changed || field.value == null) {
						continue;
					}
					if(field.applyChanges != null) {
						field.value = field.applyChanges(field.value);
					}
				}
			}
			
			
			GUILayout.EndHorizontal();

		};

		// A 0x0 size makes UIWindow dock the window at the bottom at full screen width after its
		// first layout.
		settingsWindow = new UIWindow(new Rect(0, Screen.height, 0, 0), settingsWindowFunction, "Settings");
		settingsWindow.visible = true;
		settingsWindow.position = UIWIndowPosition.Bottom;
		settingsWindow.size = UIWIndowSize.FullWidth;

		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			settingsWindow.visible = false;
		}

		GUI.WindowFunction fileWindowFunction = delegate(int id)
		{
			// Start a row
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
			
			var windowStyle = GUI.skin.window;
			var buttonStyle = GUI.skin.button;
			// Estimates one button row per file. For example, a lineHeight of 16 with padding 3
			// and 3 gives 22 per row. The total is capped at a third of the screen height, and the
			// scroll view handles the rest.
			var rowHeight = buttonStyle.lineHeight + buttonStyle.padding.top + buttonStyle.padding.bottom;
			var windowHeight = windowStyle.padding.top + windowStyle.padding.bottom + rowHeight * currentFileWindowDirectory.files.Length;
			windowHeight = Mathf.Min(windowHeight, Screen.height / 3);

			fileWindow.scrollLocation = GUILayout.BeginScrollView(fileWindow.scrollLocation, false, true, GUILayout.Height(windowHeight), GUILayout.Width(Screen.width / 3));
			// With -1 as the current selection, SelectionGrid returns the clicked index, or -1
			// when nothing was clicked this pass.
			var fileIndex = GUILayout.SelectionGrid(-1, currentFileWindowDirectory.files, 1, GUILayout.Width(Screen.width / 3 - windowStyle.padding.left - windowStyle.padding.right * 2));
			if(fileIndex >= 0) {
				var file = Path.Combine(currentFileWindowDirectory.directory, currentFileWindowDirectory.files[fileIndex]);
				// Picking a directory makes its full path the current directory. Picking a file
				// loads it into the field's CSVParserField, calls valueDidChange, records the
				// path, closes this window and shows settings.
				if((File.GetAttributes(file) & FileAttributes.Directory) == FileAttributes.Directory) {
					var fullPath = Path.GetFullPath(Path.Combine(currentFileWindowDirectory.directory, file));
					currentFileWindowDirectory.directory = fullPath;
				} else {
					var csv = (CSVParserField)fileWindow.fileField.value;
					csv.loadCSV(file);

					if(fileWindow.fileField.valueDidChange != null) {
						fileWindow.fileField.valueDidChange(csv);
					}

					fileWindow.selectedFiles[fileWindow.fileField] = file;
					fileWindow.visible = false;
					settingsWindow.visible = true;
				}
			}
			GUILayout.EndScrollView();
			
			GUILayout.EndHorizontal();
			
			// End row
			
			if(GUILayout.Button("Cancel")) {
				// Cancel only hides this window and leaves the settings window's visibility as it
				// is.
				fileWindow.visible =false;
			}
			
			GUILayout.EndVertical();
			
			// Make the window draggable
			GUI.DragWindow();
		};

		// render does nothing while the window is hidden, so the off-screen 0x0 rect is centred on
		// the first render after it is shown.
		fileWindow = new UIOpenFileWindow(new Rect(-1000, -1000, 0, 0), fileWindowFunction);
		fileWindow.position = UIWIndowPosition.Center;

		GUI.WindowFunction colorPickerFunction = delegate(int id) {

			GUILayout.BeginVertical();

			// Preview
			GUILayout.BeginHorizontal();

			// A 100x50 preview texture is filled with the current color on each pass and destroyed
			// once it has been drawn.
			Color color = (Color)colorPickerWindow.colorField.value;
			Texture2D previewTexture = new Texture2D(100, 50);
			Color[] colors = previewTexture.GetPixels();
			for(int i = 0; i < colors.Length; i++) colors[i] = color;
			previewTexture.SetPixels(colors);
			previewTexture.Apply();
			GUILayout.Box(previewTexture);
			GameObject.Destroy(previewTexture);

			float r, g, b, a;
			r = color.r;
			g = color.g;
			b = color.b;
			a = color.a;

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("R:", GUILayout.MaxWidth(20));
			r = GUILayout.HorizontalSlider(r, 0, 1);	
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("G:", GUILayout.MaxWidth(20));
			g = GUILayout.HorizontalSlider(g, 0, 1);	
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("B:", GUILayout.MaxWidth(20));
			b = GUILayout.HorizontalSlider(b, 0, 1);	
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("A:", GUILayout.MaxWidth(20));
			a = GUILayout.HorizontalSlider(a, 0, 1);	
			GUILayout.EndHorizontal();

			// The color is written back on every pass, so slider moves apply at once; OK only
			// hides the window.
			colorPickerWindow.colorField.value = new Color(r, g, b, a);
			
			if(GUILayout.Button("OK")) {
				colorPickerWindow.visible = false;
			}
			
			GUILayout.EndVertical();
			
			GUI.DragWindow();
		};
		
		colorPickerWindow = new UIColorPickerWindow(new Rect(-1000, -1000, 0, 0), colorPickerFunction);
		colorPickerWindow.position = UIWIndowPosition.Center;
	}

	/// <summary>
	/// A duplicate name is ignored, so the first field registered under a name is kept.
	/// </summary>
	public static void addConfigField(string name, ConfigField field) {

		string[] keys = new string[fields.Keys.Count];
		fields.Keys.CopyTo(keys, 0);

		if(keys.Contains(name)) {
			return;
		}

		fields.Add(name, field);
	}

	public static void addSeparator() {
		// Each separator needs its own key in the dictionary, so a random value's string is used
		// as the key.
		fields.Add (UnityEngine.Random.value.ToString(), new SeparatorConfigField());
	}
	
	public static void reloadFields() {
		// Reloads every field in registration order.
		foreach(ConfigField field in fields.Values) {
			field.reload();
		}
	}

	public static void renderGUI ()
	{
		
		// The black tint applies only to the settings window; the file and color windows are drawn
		// in white afterwards.
		GUI.backgroundColor = Color.black;

		settingsWindow.render();
		
		GUI.backgroundColor = Color.white;
		
		fileWindow.render();

		colorPickerWindow.render();
	}
}
