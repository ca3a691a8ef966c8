/*
 * Runs the game without a window. start points the engine at the project's Assets folder,
 * registers a builder for each of three levels and builds the splash level at once. Main then
 * passes each line of standard input to execute until input ends. A command sets Input or GUI
 * state and runs frames through PlayerLoop, or prints what the last frame showed or the active
 * hierarchy. The hold, release, axis and mouse commands run no frame, so they take effect in the
 * next command that runs one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part of Unity: registers the three scenes, loads the splash screen, then runs the commands that it reads, one a line.
/// </summary>
public static class Player {
	public static void Main() {
		start();
		string line;
		while ((line = Console.ReadLine()) != null) execute(line);
	}

	public static void start() {
		Application.dataPath = assetsFolder();
		Application.AddLevel("SplashScene", splashScene);
		Application.AddLevel("MainScene", mainScene);
		Application.AddLevel("CreditsScene", creditsScene);
		// The splash level is built by calling its builder, not through LoadLevel, so its objects
		// exist before the first RunFrame, which gives them Start.
		splashScene();
	}

	static string assetsFolder() {
		var folder = new DirectoryInfo(AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(folder.FullName, "src", "Assets"))) folder = folder.Parent;
		return Path.Combine(folder.FullName, "src", "Assets");
	}

	#region Scenes
	static void splashScene() {
		var splash = new GameObject("Splash");
		splash.AddComponent<GUITexture>();
		splash.AddComponent<SplashScreen>();
	}

	static void mainScene() {
		var axes = new GameObject("Axes");
		axes.AddComponent<Axes>();

		var mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<CameraController>().axes = axes;

		var axesCamera = new GameObject("Axes Camera");
		// Sits 100000 units up, away from the main scene. Its viewport is the bottom-left-anchored
		// corner at x 0.85, 15% wide and 20% high.
		axesCamera.transform.position = new Vector3(0, 100000, 0);
		axesCamera.AddComponent<Camera>().rect = new Rect(0.85f, 0, 0.15f, 0.2f);
		var axesCameraController = axesCamera.AddComponent<AxesCamera>();
		axesCameraController.mainCamera = mainCamera.camera;
		axesCameraController.axes = axes;

		var main = new GameObject("Main");
		main.AddComponent<Main>();
		main.AddComponent<UI>();

		var fpsCounter = new GameObject("FPS Counter");
		fpsCounter.AddComponent<GUIText>();
		fpsCounter.AddComponent<FPSCounter>();

		var position = new GameObject("Position");
		position.AddComponent<GUIText>();
		position.AddComponent<PositionUI>();
	}

	static void creditsScene() {
		var credits = new GameObject("Credits");
		credits.AddComponent<GUIText>();
		credits.AddComponent<Credits>();

		var collaborationList = new GameObject("Collaboration List");
		collaborationList.transform.parent = credits.transform;
		collaborationList.AddComponent<GUIText>();
		collaborationList.AddComponent<CollaborationList>();

		new GameObject("CreditsCamera").AddComponent<Camera>();
	}
	#endregion

	#region Commands
	public static void execute(string command) {
		// Split with a limit of 2 keeps everything after the first space as one argument, so "gui
		// Name = Bob Smith" gives the verb "gui" and the argument "Name = Bob Smith"; a blank line
		// gives words[0] == "" and does nothing.
		var words = command.Trim().Split(' ', 2);
		var argument = words.Length > 1 ? words[1].Trim() : "";
		try {
			switch (words[0]) {
			case "frames":
				// No argument means one frame; "frames 0" or a negative count runs none, and a
				// non-number throws FormatException, which is caught below.
				for (int i = argument == "" ? 1 : int.Parse(argument); i > 0; i--) PlayerLoop.RunFrame();
				break;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(argument));
				PlayerLoop.RunFrame();
				break;
			case "button":
				// The button is down for exactly one frame, then released; hold and release keep
				// it down across several frames.
				Input.SetButton(argument, true);
				PlayerLoop.RunFrame();
				Input.SetButton(argument, false);
				break;
			case "hold":
				Input.SetButton(argument, true);
				break;
			case "release":
				Input.SetButton(argument, false);
				break;
			case "axis":
				var axis = argument.Split(' ');
				Input.SetAxis(axis[0], float.Parse(axis[1]));
				break;
			case "mouse":
				Input.mousePosition = point(argument);
				break;
			case "click":
				Input.mousePosition = point(argument);
				Input.PressMouseButton();
				PlayerLoop.RunFrame();
				break;
			case "gui":
				// "gui Volume = 0.5" operates the control Volume with the text "0.5". Without " =
				// ", the text is null, which clicks a button or toggle.
				var control = argument.Split(" = ", 2);
				GUI.Operate(control[0], control.Length > 1 ? control[1] : null);
				PlayerLoop.RunFrame();
				// operated is set only when the named control was drawn during this frame's OnGUI,
				// so a control that is not on screen is reported.
				if (!GUI.operated) Console.WriteLine("no control " + control[0]);
				break;
			case "screen":
				Console.WriteLine(GUI.screenText);
				foreach (var text in UnityEngine.Object.FindObjectsOfType<GUIText>()) Console.WriteLine(text.text);
				break;
			case "scene":
				// Prints root objects and one level of their children; deeper descendants are not
				// listed.
				foreach (var root in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(gameObject => gameObject.transform.parent == null)) {
					Console.WriteLine(describe(root));
					foreach (Transform child in root.transform) Console.WriteLine("  " + describe(child.gameObject));
				}
				break;
			case "":
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
			}
		} catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is IndexOutOfRangeException) {
			Console.WriteLine(string.Format("bad command \"{0}\": {1}", command, exception.Message));
		}
	}

	static Vector3 point(string argument) {
		var coordinates = argument.Split(' ');
		// "click 512 384" gives (512, 384, 0); fewer than two numbers throws
		// IndexOutOfRangeException.
		return new Vector3(float.Parse(coordinates[0]), float.Parse(coordinates[1]), 0);
	}

	static string describe(GameObject gameObject) {
		var line = string.Format("{0} ({1}) at {2}", gameObject.name, gameObject.activeSelf ? "active" : "inactive", gameObject.transform.position);
		var meshes = meshesBelow(gameObject.transform).ToList();
		if (meshes.Count > 0) {
			line += string.Format(", {0} meshes, {1} vertices", meshes.Count, meshes.Sum(mesh => mesh.vertexCount));
			// The colour comes from the first child whose renderer converts to true, not from the
			// object's own renderer.
			var renderer = gameObject.transform.Cast<Transform>().Select(child => child.gameObject.renderer).FirstOrDefault(childRenderer => childRenderer);
			if (renderer) line += ", colour " + renderer.sharedMaterial.color;
		}
		if (gameObject.camera) line += ", field of view " + gameObject.camera.fieldOfView;
		return line;
	}

	public static IEnumerable<Mesh> meshesBelow(Transform transform) {
		var filter = transform.gameObject.GetComponent<MeshFilter>();
		var own = filter && filter.sharedMesh ? new[] { filter.sharedMesh } : new Mesh[0];
		// Depth first: the object's own mesh, if it has one, then each child's subtree in order.
		return own.Concat(transform.Cast<Transform>().SelectMany(meshesBelow));
	}
	#endregion
}
