// Stand-in for the Unity 4 engine: UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform, with the engine's rules for null, activity, messages and the script lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o) { GameObject go = o as GameObject; (go ? go : ((Component)o).gameObject).keep = true; }
		/// <summary>
		/// Only a GameObject can be copied here, and any other original fails the cast; Unity's
		/// Instantiate also clones components.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Copy((GameObject)original); }
		// The first active component of that type, oldest object first.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Objects) foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		internal bool keep, asset, self = true;
		public Transform transform;

		// A new object joins the scene, active.
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// Active in the scene: not destroyed, not part of an asset.
		internal bool live { get { return !destroyed && activeInHierarchy && !Root.asset; } }
		internal GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			if (value) Engine.Wake(this); else Engine.KillRoutines();
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			// Unity runs Awake inside AddComponent when the object is active; here that call is
			// also skipped while Engine.building is set.
			if (c is MonoBehaviour && live && !Engine.building) Engine.Awake((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T) return c as T;
			return null;
		}

		/// <summary>
		/// Adds the component when it is missing, whereas in Unity these properties give null in
		/// that case.
		/// </summary>
		T Shortcut<T>() where T : Component, new() { T c = GetComponent<T>(); return c != null ? c : AddComponent<T>(); }
		public Animation animation { get { return Shortcut<Animation>(); } }
		public AudioSource audio { get { return Shortcut<AudioSource>(); } }
		public Collider collider { get { return Shortcut<Collider>(); } }
		public Renderer renderer { get { return Shortcut<Renderer>(); } }

		// Calls the method on each behaviour that has it; one returning IEnumerator runs as a coroutine.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				System.Reflection.MethodInfo m = b == null ? null : Engine.Method(b.GetType(), methodName);
				if (m == null) continue;
				received = true;
				IEnumerator routine = Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}

		// The first active object of that name, oldest first.
		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity treats a name containing slashes as a path.
			foreach (GameObject go in Engine.objects) if (go.name == name && go.live) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Call(this, Engine.Method(GetType(), methodName), null)); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if ((object)parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if ((object)value != null) value.children.Add(this);
			}
		}

		// A direct child of that name, inactive ones too.
		public Transform Find(string name)
		{
			// Only the exact name of a direct child matches; Unity's Find also follows a path such
			// as a/b.
			foreach (Transform t in children) if (t.name == name) return t;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
