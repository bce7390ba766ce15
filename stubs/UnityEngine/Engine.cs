// Stand-in for the Unity player's loop and services: frames, messages, scenes, time, input,
// screen, application, PlayerPrefs and Debug. Engine is what a host calls to drive it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<(Object obj, double due)> sDestroys = new List<(Object, double)>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static string sScene = "", sPendingScene;
		static Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		static bool sLoading;
		static double sFixedTime;

		public static List<GameObject> Objects => sObjects.ToList();
		public const float FixedStep = 0.02f;
		public static float FrameTime = 1 / 60f;

		/// <summary>Registers the code that builds a scene's objects.</summary>
		public static void RegisterScene(string name, Action build) { sBuilders[name] = build; }

		/// <summary>Takes an object and its children out of the scene: no messages, not found, only cloned.</summary>
		public static GameObject Prefab(GameObject go) {
			sObjects.Remove(go);
			foreach (Transform child in go.transform.children) {
				Prefab(child.gameObject);
			}
			return go;
		}

		/// <summary>Destroys the loaded scene's objects and builds the named one.</summary>
		public static void LoadScene(string name) {
			foreach (GameObject go in sObjects.Where(o => o.transform.parent == null).ToList()) {
				DestroyNow(go);
			}
			sDestroys.Clear();
			sCoroutines.Clear();
			Physics2D.sContacts.Clear();
			sScene = name;
			sLoading = true;
			sBuilders[name]();
			sLoading = false;
			AwakeAll();
		}

		/// <summary>Sends a message, found by name, to every script of every active object.</summary>
		public static void Broadcast(string message, params object[] args) {
			foreach (GameObject go in sObjects.ToList()) {
				Send(go, message, args);
			}
		}

		/// <summary>One frame: Start, FixedUpdate and physics every 0.02 scaled s, Update, coroutines, destroys, then a pending load and resolution.</summary>
		public static void Frame() {
			Time.frameCount++;
			Time.time += Time.deltaTime;
			StartAll();
			while (sFixedTime + FixedStep <= Time.time + 1e-6) {
				sFixedTime += FixedStep;
				Broadcast("FixedUpdate");
				Physics2D.Step(FixedStep);
				StartAll();
			}
			Broadcast("Update");
			foreach (Coroutine running in sCoroutines.ToList()) {
				if (running.owner == null || !running.owner.gameObject.activeInHierarchy) {
					sCoroutines.Remove(running);
				} else if (Time.frameCount >= running.frame && Time.time >= running.until - 1e-6 && !Run(running.Step)) {
					sCoroutines.Remove(running);
				}
			}
			foreach (var item in sDestroys.Where(d => d.due <= Time.time + 1e-6).ToList()) {
				sDestroys.Remove(item);
				DestroyNow(item.obj);
			}
			Input.sWasHeld = Input.mouseHeld;
			Input.sKeysBefore = new HashSet<KeyCode>(Input.keysHeld);
			if (sPendingScene != null) {
				string name = sPendingScene;
				sPendingScene = null;
				LoadScene(name);
			}
			if (Screen.sPending != null) {
				(Screen.width, Screen.height) = Screen.sPending.Value;
				Screen.sPending = null;
			}
		}

		internal static void AwakeAll() {
			if (sLoading) {
				return;
			}
			for (int i = 0; i < sObjects.Count; i++) {
				foreach (MonoBehaviour script in Scripts(sObjects[i])) {
					if (!script.awoken) {
						script.awoken = true;
						Invoke(script, "Awake");
					}
				}
			}
		}

		/// <summary>Objects made by a Start are started in the same pass, before any physics step.</summary>
		static void StartAll() {
			for (int i = 0; i < sObjects.Count; i++) {
				foreach (MonoBehaviour script in Scripts(sObjects[i])) {
					if (script.awoken && !script.started) {
						script.started = true;
						Invoke(script, "Start");
					}
				}
			}
		}

		static List<MonoBehaviour> Scripts(GameObject go) =>
			go.destroyed || !go.activeInHierarchy ? new List<MonoBehaviour>() : go.components.OfType<MonoBehaviour>().ToList();

		internal static void Send(GameObject go, string message, params object[] args) {
			foreach (MonoBehaviour script in Scripts(go)) {
				if (script.started && !script.dying && !go.dying && go.activeInHierarchy) {
					Invoke(script, message, args);
				}
			}
		}

		static void Invoke(MonoBehaviour script, string message, params object[] args) {
			var key = (script.GetType(), message);
			if (!sMethods.TryGetValue(key, out MethodInfo method)) {
				method = sMethods[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (method != null) {
				Run(() => { method.Invoke(script, method.GetParameters().Length == 0 ? null : args); return true; });
			}
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		static bool Run(Func<bool> call) {
			try {
				return call();
			} catch (Exception e) {
				Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
				return false;
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToList()) {
					DestroyNow(child.gameObject);
				}
				foreach (Component component in go.components.ToList()) {
					DestroyNow(component);
				}
				go.destroyed = true;
				go.transform.SetParentLocal(null);
				sObjects.Remove(go);
			} else if (obj is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour script && script.awoken) {
					Invoke(script, "OnDestroy");
				}
			}
		}
	}

	public struct Scene {
		public string name;
	}

	public static class Time {
		internal static double time;
		internal static int frameCount;

		public static float timeScale = 1;
		public static float deltaTime => Engine.FrameTime * timeScale;
	}

	public enum KeyCode {
		Escape
	}

	/// <summary>The host sets the mouse, button 0, held keys and the Horizontal axis; Down and Up hold for the frame of the change.</summary>
	public static class Input {
		internal static bool sWasHeld;
		internal static HashSet<KeyCode> sKeysBefore = new HashSet<KeyCode>();

		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static float horizontal;

		public static bool GetMouseButtonDown(int button) => mouseHeld && !sWasHeld;
		public static bool GetMouseButton(int button) => mouseHeld;
		public static bool GetMouseButtonUp(int button) => !mouseHeld && sWasHeld;
		public static bool GetKeyDown(KeyCode key) => keysHeld.Contains(key) && !sKeysBefore.Contains(key);
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
	}

	public static class Screen {
		internal static (int, int)? sPending;

		public static int width = 1280;
		public static int height = 720;

		/// <summary>Applied after the frame, as in Unity.</summary>
		public static void SetResolution(int width, int height, bool fullscreen) { sPending = (width, height); }
	}

	public static class Application {
		public static string bundleIdentifier = "";
		public static int targetFrameRate = -1;
		public static bool isQuitting;

		public static void Quit() {
			Console.WriteLine("Application.Quit");
			isQuitting = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	/// <summary>Kept in a key=value text file, read on first use and written on each set.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> sValues;

		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Values => sValues ??= File.Exists(path)
			? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value) {
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static Scene GetActiveScene() => new Scene { name = Engine.sScene };

		/// <summary>Loaded after the frame, as in Unity.</summary>
		public static void LoadScene(string sceneName) { Engine.sPendingScene = sceneName; }
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
	}
}
