// Stand-in for the Unity engine: the frame loop and the host's side of it (Engine), and the
// engine's static services the scripts call (Time, Debug, Application, Input, Screen, GUI, Gizmos). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		// at the end of the frame
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}

		public static void Quit()
		{
			Engine.quitAll();
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	// set by the host
	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton(string buttonName)
		{
			return GetAxis(buttonName) != 0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	// draws nothing: records what was drawn for the host
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static void Box(Rect position, string text)
		{
			Engine.drawn.Add(("Box", position, text));
		}

		public static bool Button(Rect position, string text)
		{
			Engine.drawn.Add(("Button", position, text));
			return Engine.clicked.HasValue && position.Contains(Engine.clicked.Value);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.drawn.Add(("DrawTexture", position, ""));
		}
	}

	// editor only: does nothing
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name, bool allowScaling)
		{
		}
	}

	// the host's side: frames, scenes, prefabs, input, what GUI drew, logged errors
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<(string kind, Rect rect, string text)> drawn = new List<(string kind, Rect rect, string text)>();
		public static int errors;
		public static string level;
		public static bool quit;
		internal static float time;
		internal static string levelToLoad;
		internal static Vector2? clicked;
		internal static List<GameObject> pending = new List<GameObject>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Start (until none is left), physics, Update, OnGUI, the frame's destroys, then a requested level
		public static void frame()
		{
			time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			bool starting = true;
			while(starting)
			{
				starting = false;
				for(int i = 0; i < objects.Count; i++)
				{
					foreach(Component c in objects[i].components.ToArray())
					{
						MonoBehaviour m = c as MonoBehaviour;
						if(m != null && !m.started && !m.destroyed)
						{
							m.started = starting = true;
							call(m, "Start");
						}
					}
				}
			}
			Physics2D.step();
			each("Update");
			drawn.Clear();
			each("OnGUI");
			clicked = null;
			Input.keysDown.Clear();
			while(pending.Count > 0)
			{
				GameObject go = pending[0];
				pending.RemoveAt(0);
				kill(go);
			}
			if(levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				load(name);
			}
		}

		static void each(string method)
		{
			foreach(GameObject go in objects.ToArray())
			{
				foreach(Component c in go.components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if(m != null && m.started && !m.destroyed)
						call(m, method);
				}
			}
		}

		// destroys every object not kept by DontDestroyOnLoad and builds the scene
		public static void load(string name)
		{
			foreach(GameObject go in objects.ToArray())
			{
				if(!go.kept && go.transform.parent == null)
					kill(go);
			}
			level = name;
			Time.timeSinceLevelLoad = 0f;
			Action build;
			if(scenes.TryGetValue(name, out build))
				build();
			else
				error("Level '" + name + "' is not in the build");
		}

		// takes a built object out of the scene
		public static GameObject prefab(GameObject go)
		{
			objects.Remove(go);
			foreach(Transform child in go.transform.children)
				prefab(child.gameObject);
			return go;
		}

		public static void setAxis(string axisName, float value)
		{
			Input.axes[axisName] = value;
		}

		// down in the next frame
		public static void pressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void setMouse(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0f);
		}

		// a GUI point (origin top left) clicked in the next frame
		public static void click(Vector2 point)
		{
			clicked = point;
		}

		internal static void error(string message)
		{
			errors++;
			Console.WriteLine("Error: " + message);
		}

		internal static void kill(GameObject go)
		{
			if(go.destroyed)
				return;
			foreach(Transform child in go.transform.children.ToArray())
				kill(child.gameObject);
			foreach(Component c in go.components.ToArray())
				call(c, "OnDestroy");
			go.destroyed = true;
			objects.Remove(go);
			if(go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
		}

		internal static void quitAll()
		{
			foreach(GameObject go in objects.ToArray())
			{
				foreach(Component c in go.components.ToArray())
					call(c, "OnApplicationQuit");
			}
			foreach(GameObject go in objects)
				go.destroyed = true;
			objects.Clear();
			pending.Clear();
			drawn.Clear();
			Input.axes.Clear();
			Input.keysDown.Clear();
			Input.mousePosition = new Vector3();
			clicked = null;
			levelToLoad = level = null;
			errors = 0;
			time = 0f;
			quit = true;
		}

		// to every script of the targets; a missing receiver is an error unless the options say otherwise
		internal static void send(IEnumerable<GameObject> targets, string method, object[] args, SendMessageOptions options)
		{
			bool received = false;
			foreach(GameObject go in targets)
			{
				foreach(Component c in go.components.ToArray())
					received |= call(c, method, args);
			}
			if(!received && options == SendMessageOptions.RequireReceiver)
				error("SendMessage " + method + " has no receiver!");
		}

		// calls a script's method by name, private ones too; an exception is logged and the frame goes on
		internal static bool call(Component c, string method, params object[] args)
		{
			MethodInfo m = c is MonoBehaviour ? find(c.GetType(), method, args.Length) : null;
			if(m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch(Exception e)
			{
				Exception inner = e.InnerException ?? e;
				error(inner.GetType().Name + ": " + inner.Message + " " + (inner.StackTrace ?? "").Split('\n')[0].Trim());
			}
			return true;
		}

		// the one with that many parameters, else one with none
		static MethodInfo find(Type type, string method, int arity)
		{
			MethodInfo found;
			if(methods.TryGetValue((type, method, arity), out found))
				return found;
			MethodInfo none = null;
			for(Type t = type; t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == method && m.GetParameters().Length == arity)
						found = m;
					else if(m.Name == method && m.GetParameters().Length == 0)
						none = none ?? m;
				}
			}
			found = found ?? none;
			methods[(type, method, arity)] = found;
			return found;
		}
	}
}
