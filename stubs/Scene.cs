// Stand-in for the Unity engine (not the engine itself): the scene, the frame loop with its messages
// and Invoke timers, time, keys, the console, and the console player that is the host's input and
// screen. Only what the game's scripts call, written from those calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Scene.FrameTime; } }
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Scene.keysDown.Contains(key);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Scene.quit = true;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Scene.levelToLoad = name;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message ?? "Null");
		}

		public static void LogWarning(object message)
		{
			Log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}
	}

	internal static class Scene
	{
		internal const float FrameTime = 0.02f;

		private class Call
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string levelToLoad;
		internal static bool quit;

		private static readonly List<Object> _doomed = new List<Object>();
		private static readonly List<Call> _calls = new List<Call>();
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		private static int _frame;

		private static double Now
		{
			get { return _frame * (double)FrameTime; }
		}

		internal static void Add(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null)
				_doomed.Add(obj);
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			// Never run inside the Invoke call: a call made in this frame waits for the next one.
			_calls.Add(new Call { target = target, method = method, due = Now + delay, frame = _frame });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			_calls.RemoveAll(call => call.target == target && call.method == method);
		}

		internal static void Awake(Component component)
		{
			if (component.awoken)
				return;
			component.awoken = true;
			Send(component, "Awake");
		}

		/// <summary>
		/// Runs Awake on every component under go that is in the scene, active in the hierarchy and
		/// not yet awake.
		/// </summary>
		internal static void Wake(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy)
				return;
			foreach (Component component in go.components.ToArray())
				Awake(component);
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.gameObject);
		}

		/// <summary>
		/// Calls the parameterless method of that name, private ones too, the most derived first. An
		/// exception is logged and play goes on, as in the engine.
		/// </summary>
		internal static void Send(Component target, string method)
		{
			if (!(target is MonoBehaviour))
				return;
			Type type = target.GetType();
			if (!_methods.TryGetValue((type, method), out MethodInfo found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				_methods[(type, method)] = found;
			}
			try
			{
				found?.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void SendToAll(GameObject go, string method)
		{
			foreach (Component component in go.components.ToArray())
				if (!component.dead)
					Send(component, method);
		}

		private static bool Runs(MonoBehaviour behaviour)
		{
			return !behaviour.dead && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		internal static void Frame()
		{
			_frame++;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component component in go.components)
					if (component is MonoBehaviour behaviour && behaviour.awoken)
						behaviours.Add(behaviour);

			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && Runs(behaviour))
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.started && Runs(behaviour))
					Send(behaviour, "Update");

			foreach (Call call in _calls.FindAll(call => call.frame < _frame && call.due <= Now + 1e-6).OrderBy(call => call.due))
			{
				// A call cancelled by an earlier one in this frame is skipped.
				if (_calls.Remove(call) && !call.target.dead)
					Send(call.target, call.method);
			}

			EndFrame();
		}

		private static void EndFrame()
		{
			keysDown.Clear();
			foreach (Object obj in _doomed.ToArray())
			{
				if (obj is GameObject go)
					Kill(go);
				else if (obj is Component component && !component.dead)
				{
					component.dead = true;
					component.gameObject.components.Remove(component);
				}
			}
			_doomed.Clear();
			_calls.RemoveAll(call => call.target.dead);

			if (levelToLoad == null)
				return;
			string name = levelToLoad;
			levelToLoad = null;
			if (!levels.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					Kill(go);
			_calls.Clear();
			levels[name]();
		}

		private static void Kill(GameObject go)
		{
			if (go.dead)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
			go.inScene = false;
			go.transform.parent = null;
			go.dead = true;
			foreach (Component component in go.components)
				component.dead = true;
			objects.Remove(go);
		}
	}

	/// <summary>
	/// The host's input and screen: one command a line, each followed by at least one frame.
	/// wait S, click NAME, hover NAME, key NAME, look [NAME].
	/// </summary>
	public static class ConsolePlayer
	{
		private static GameObject _hovered;

		/// <summary>
		/// What the engine would load from the scene file of that name.
		/// </summary>
		public static void RegisterLevel(string name, Action build)
		{
			Scene.levels[name] = build;
		}

		/// <summary>
		/// Plays until the end of input or until Application.Quit.
		/// </summary>
		public static void Run(TextReader input)
		{
			Scene.quit = false;
			string line;
			while (!Scene.quit && (line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				string command = words.Length > 0 ? words[0] : "";
				string name = words.Length > 1 ? words[1].Trim() : null;
				int frames = 1;
				if (command == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
					frames = Math.Max(1, (int)Math.Round(seconds / Scene.FrameTime));
				else if (command == "look")
					Look(name);
				else if (command == "key")
				{
					if (Enum.TryParse(name, out KeyCode key))
						Scene.keysDown.Add(key);
					else
						Console.WriteLine("No key named " + name);
				}
				else if (command == "click" || command == "hover")
					Point(command, name);
				else if (command != "")
					Console.WriteLine("Unknown command: " + line.Trim() + " (wait S, click NAME, hover NAME, key NAME, look [NAME])");

				for (int i = 0; i < frames && !Scene.quit; i++)
					Scene.Frame();
			}
		}

		/// <summary>
		/// The active object of that name, or null after saying that there is none.
		/// </summary>
		private static GameObject Found(string name)
		{
			GameObject go = name == null ? null : GameObject.Find(name);
			if (go == null)
				Console.WriteLine("No active object named " + name);
			return go;
		}

		private static void Point(string command, string name)
		{
			GameObject go = Found(name);
			if (go == null)
				return;
			if (command == "click")
			{
				Scene.SendToAll(go, "OnMouseDown");
				Scene.SendToAll(go, "OnMouseUp");
				return;
			}
			if (_hovered != null)
				Scene.SendToAll(_hovered, "OnMouseExit");
			_hovered = go;
			Scene.SendToAll(go, "OnMouseOver");
		}

		private static void Look(string name)
		{
			if (name == null)
			{
				foreach (GameObject go in Scene.objects.ToArray())
					if (go.transform.parent == null)
						Show(go, 0);
				return;
			}
			GameObject found = Found(name);
			if (found != null)
				Show(found, 0);
		}

		private static void Show(GameObject go, int depth)
		{
			if (!go.activeSelf)
				return;
			Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + go.transform.position);
			foreach (Transform child in go.transform.children)
				Show(child.gameObject, depth + 1);
		}
	}
}
