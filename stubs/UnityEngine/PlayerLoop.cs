// A stand-in for the Unity engine: behaviours, coroutines, the player loop, levels, time, the screen and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			PlayerLoop.resume(new PlayerLoop.Routine { owner = this, steps = routine });
			return new Coroutine();
		}
	}

	public sealed class Coroutine { }

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Runs the frames, in Unity's order; the host calls RunFrame once a frame.
	/// </summary>
	public static class PlayerLoop {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public float resumeAt;
		}

		internal static readonly List<Object> destroying = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();

		public static void RunFrame() {
			foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(behaviour => !behaviour.started)) {
				behaviour.started = true;
				send(behaviour, "Start");
			}
			// FixedUpdate and the physics step run exactly once a frame, with a fixed 1/60 s.
			// Unity runs them on its fixed timestep, zero or more times a frame.
			sendAll("FixedUpdate");
			foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.step(Time.deltaTime);
			sendAll("Update");
			foreach (var routine in routines.ToList()) {
				if (!routine.owner) routines.Remove(routine);
				else if (routine.frame < Time.frameCount && Time.time >= routine.resumeAt) resume(routine);
			}
			sendAll("LateUpdate");
			GUI.beginFrame();
			sendAll("OnGUI");
			GUI.repaint();
			sendAll("OnGUI");
			GUI.endFrame();
			foreach (var obj in destroying.ToList()) obj.destroyNow();
			destroying.Clear();
			Application.loadRequestedLevel();
			Input.endFrame();
			Time.time += Time.deltaTime;
			Time.frameCount++;
		}

		internal static void resume(Routine routine) {
			routines.Remove(routine);
			if (!routine.steps.MoveNext()) return;
			// Any yielded value other than WaitForSeconds, including a Coroutine, resumes in the
			// next frame, whereas Unity waits for a yielded coroutine to finish.
			var wait = routine.steps.Current as WaitForSeconds;
			routine.frame = Time.frameCount;
			routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			routines.Add(routine);
		}

		static void sendAll(string message) {
			foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>()) send(behaviour, message);
		}

		/// <summary>
		/// Calls the behaviour's method of that name, if it has one; what it throws is logged, as Unity does.
		/// </summary>
		internal static void send(MonoBehaviour behaviour, string message) {
			var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try {
				method?.Invoke(behaviour, null);
			} catch (TargetInvocationException exception) {
				Debug.LogError(exception.InnerException);
			}
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application {
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string requestedLevel;
		static bool additive;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>
		/// The project's Assets folder; the host sets it.
		/// </summary>
		public static string dataPath { get; set; } = "Assets";

		/// <summary>
		/// The host registers a level: what builds its objects.
		/// </summary>
		public static void AddLevel(string name, Action build) { levels[name] = build; }

		public static void LoadLevel(string name) { requestedLevel = name; additive = false; }
		public static void LoadLevelAdditive(string name) { requestedLevel = name; additive = true; }

		internal static void loadRequestedLevel() {
			if (requestedLevel == null) return;
			if (!additive) {
				foreach (var gameObject in GameObject.all.ToList()) gameObject.destroyNow();
			}
			var build = levels[requestedLevel];
			requestedLevel = null;
			build();
		}
	}

	public static class Time {
		public static float deltaTime { get { return 1 / 60f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
