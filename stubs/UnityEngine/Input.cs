// A stand-in for the Unity engine: the input that the host sets for the coming frame.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, C = 99 }

	public static class Input {
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<string> buttonsDown = new HashSet<string>();
		static readonly HashSet<string> buttonsHeld = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouseButtonDown;

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}
		public static bool GetButton(string buttonName) { return buttonsHeld.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }

		/// <summary>
		/// The host: the key goes down in the coming frame.
		/// </summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>
		/// The host: the virtual button goes down (down in the coming frame, then held) or comes up.
		/// </summary>
		public static void SetButton(string buttonName, bool down) {
			if (!down) {
				buttonsHeld.Remove(buttonName);
			} else if (buttonsHeld.Add(buttonName)) {
				buttonsDown.Add(buttonName);
			}
		}

		/// <summary>
		/// The host: the virtual axis reads value from now on.
		/// </summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		/// <summary>
		/// The host: the left mouse button goes down in the coming frame.
		/// </summary>
		public static void PressMouseButton() { mouseButtonDown = true; }

		internal static void endFrame() {
			keysDown.Clear();
			buttonsDown.Clear();
			mouseButtonDown = false;
		}
	}
}
