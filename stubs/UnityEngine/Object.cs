// Stand-in for the Unity engine's object model (not the engine): GameObjects in a scene, their
// components and transforms, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, this stub does not override ==, so a destroyed object still compares unequal
	/// to null; only the destroyed flag marks it, and lookups that go through Player.Active are
	/// what leave it out.
	/// </summary>
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// Unity destroys the object after the current Update loop. This stub sets the flag at
		/// once, on the object and on every child GameObject below it.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			obj.destroyed = true;
			var go = obj as GameObject;
			if (go != null) foreach (var child in go.transform.children) Destroy(child.gameObject);
		}

		public static Object Instantiate(Object original)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var copy = CloneTree(root, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, typeof(Component), map);
			copy.name = root.name + "(Clone)";
			Player.Activate(copy);
			return (Object)map[original];
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Player.Active())
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			(obj as GameObject ?? ((Component)obj).gameObject).kept = true;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.gameObject = go;
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (var child in source.transform.children)
				CloneTree(child.gameObject, map).transform.parent = go.transform;
			return go;
		}

		// The fields the engine serializes: public or [SerializeField], not [NonSerialized].
		internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
		{
			for (var t = type; t != stop && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
		}

		static void CopyFields(object source, object target, Type stop, Dictionary<object, object> map)
		{
			foreach (var f in SerializedFields(source.GetType(), stop)) f.SetValue(target, Copy(f.GetValue(source), map));
		}

		// References inside the copied hierarchy point at the copies; lists and serializable classes are copied.
		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			var type = value.GetType();
			var list = value as IList;
			if (list != null && type.IsArray)
			{
				var array = Array.CreateInstance(type.GetElementType(), list.Count);
				for (int i = 0; i < list.Count; i++) array.SetValue(Copy(list[i], map), i);
				return array;
			}
			if (list != null)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(Copy(item, map));
				return copy;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
			{
				var copy = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, typeof(object), map);
				return copy;
			}
			return value;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : class
		{
			T found = gameObject.activeInHierarchy ? GetComponent<T>() : null;
			foreach (var child in transform.children)
				if (found == null) found = child.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In Unity, enabled is a property whose change runs OnEnable or OnDisable; here it is a
		/// plain field with no such calls.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Player.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Player.Activate(this);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var c in components)
				if (c is T) return c as T;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			// The engine never leaves a serialized list or serializable class null.
			foreach (var f in SerializedFields(typeof(T), typeof(Component)))
			{
				if (f.GetValue(c) != null || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(IList).IsAssignableFrom(f.FieldType) || f.FieldType.IsDefined(typeof(SerializableAttribute), false))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			components.Add(c);
			if (activeInHierarchy) Player.Wake(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray()) Player.Call(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (var go in Player.Active())
				if (go.name == name) return go;
			return null;
		}
	}

	public sealed class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			// Unity's parent setter keeps the world position by changing the local values. This
			// stub leaves localPosition, localScale and localRotation as they were.
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		/// <summary>
		/// Unity's lookup also takes a path such as "a/b". This stub matches only a direct child's
		/// exact name.
		/// </summary>
		public Transform FindChild(string name)
		{
			return children.Find(t => t.name == name);
		}
	}
}
