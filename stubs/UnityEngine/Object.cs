// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour. The frame loop and scenes that drive them are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
		internal object CloneFields() { return MemberwiseClone(); }

		/// <summary>
		/// The argument is cast to GameObject, so passing a component throws InvalidCastException
		/// here, whereas Unity clones the component's whole object and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone((GameObject)original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) go.kept = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) return g;
				foreach (Component c in go.components)
					if (c is T found) return found;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept, asset;
		readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform { gameObject = this };
			components.Add(ownTransform);
			Engine.objects.Add(this);
		}
		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		/// <summary>
		/// Parents are not consulted. In Unity an inactive parent makes each child inactive in the
		/// hierarchy, but a child here stays active. A prefab asset counts as inactive.
		/// </summary>
		public bool activeInHierarchy { get { return active && !destroyed && !asset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (Engine.building || asset || destroyed) return;
			if (value) Engine.Activate(this); else Engine.Deactivate(this);
		}
		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return null;
		}
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (!Engine.building && activeInHierarchy) Engine.Activate(this);
			return c;
		}
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options); }
	}

	public class Component : Object
	{
		internal bool awoken, onEnableCalled, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (!Engine.building && gameObject != null && gameObject.activeInHierarchy && awoken)
					Engine.Toggle(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time }); }
	}

	public class Transform : Component
	{
		/// <summary>Children are destroyed with their parent and follow its position and rotation; activity stays their own.</summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		/// <summary>
		/// World position and rotation are worked out from the parent on each read, with no scale,
		/// whereas Unity also applies the parents' scale. Assigning the public parent field keeps
		/// localPosition, so the world position moves; Unity's parent setter keeps the world
		/// position.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position); }
		}
		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
