// Stand-in for the engine's own player loop (not the engine): registered scene layouts, loading,
// frames (Awake, OnEnable, Start, Update, LateUpdate), messages and quitting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// Load destroys the objects not kept, builds the registered layout and wakes its root objects.
	/// Frame starts behaviours not yet started, calls Update and then LateUpdate, removes destroyed
	/// objects and then loads any pending level.
	/// </summary>
	public static class Player
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Action<string> sceneLoaded;
		public static bool mouseButtonUp;
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		static bool loading;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static List<GameObject> Active()
		{
			return objects.Where(go => go.activeInHierarchy).ToList();
		}

		// Destroys what DontDestroyOnLoad does not keep and builds the named layout (none: an empty scene).
		public static void Load(string level)
		{
			foreach (var go in objects)
				if (!Kept(go)) Object.Destroy(go);
			Sweep();
			Application.loadedLevelName = level;
			int first = objects.Count;
			Action build;
			loading = true;
			if (scenes.TryGetValue(level, out build)) build();
			loading = false;
			foreach (var go in objects.Skip(first).ToList())
				if (go.transform.parent == null) Activate(go);
			if (sceneLoaded != null) sceneLoaded(level);
		}

		public static void Frame()
		{
			// What a Start creates starts in the same frame.
			List<Component> all;
			while ((all = objects.SelectMany(go => go.components).ToList()).Any(c => Live(c) && !c.started))
				foreach (var c in all)
					if (Live(c) && !c.started)
					{
						c.started = true;
						Call(c, "Start");
					}
			foreach (var c in all)
				if (Live(c) && c.started) Call(c, "Update");
			foreach (var c in all)
				if (Live(c) && c.started) Call(c, "LateUpdate");
			Sweep();
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			Load(level);
		}

		internal static void Quit()
		{
			foreach (var go in objects.ToList())
				if (!go.destroyed) go.SendMessage("OnApplicationQuit");
			quit = true;
		}

		internal static void Activate(GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList()) Wake(c);
			foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
		}

		internal static void Wake(Component c)
		{
			if (loading || c.destroyed || c.gameObject.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			var behaviour = c as Behaviour;
			if (behaviour == null || behaviour.enabled) Call(c, "OnEnable");
		}

		// Finds the method by name, private ones and base classes included, the most derived first,
		// once per type; passes the value only to a method that takes one.
		internal static void Call(Component c, string name, object value = null)
		{
			var key = (c.GetType(), name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (var t = key.Item1; method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				// An exception from a script method leaves the frame here, unlike Unity, which
				// logs it and goes on with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static bool Live(Component c)
		{
			var behaviour = c as Behaviour;
			return behaviour != null && behaviour.enabled && !c.destroyed && c.gameObject.activeInHierarchy;
		}

		static bool Kept(GameObject go)
		{
			return go.kept || (go.transform.parent != null && Kept(go.transform.parent.gameObject));
		}

		static void Sweep()
		{
			objects.RemoveAll(go => go.destroyed);
			foreach (var go in objects)
			{
				go.components.RemoveAll(c => c.destroyed);
				go.transform.children.RemoveAll(t => t.gameObject.destroyed);
			}
		}
	}
}
