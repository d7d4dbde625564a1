// Stand-in for the engine's GameObject: a named, activatable object with a Transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A named object in a tree of Transforms that holds its components. Changes of activation go
	/// through Engine, so scripts get Awake, OnEnable and OnDisable as the object and its parents
	/// are switched on and off. SendMessage here also calls scripts on an inactive object, unlike
	/// Unity, which sends no messages to inactive objects.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal string scene;
		internal bool keptOnLoad;
		bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			transform = t;
			components.Add(t);
			Engine.Register(this);
		}

		public Transform transform { get; internal set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			var before = Engine.ActiveStates(this);
			active = value;
			Engine.ActivationChanged(before);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found && c)
					return found;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && c)
					return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			var found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (var child in transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		/// <summary>Calls the method on every script of the object; an error is logged when none has it.</summary>
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (var m in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Invoke(m, methodName, value);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>A Transform of another kind (a RectTransform) takes the place of the object's Transform.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			if (c is Transform replacement)
			{
				replacement.localPosition = transform.localPosition;
				replacement.localScale = transform.localScale;
				foreach (var child in transform.children.ToArray())
					child.SetParent(replacement, false);
				var parent = transform.parent;
				transform.SetParent(null, false);
				components[components.IndexOf(transform)] = replacement;
				transform = replacement;
				if (parent != null)
					replacement.SetParent(parent, false);
				return replacement;
			}
			components.Add(c);
			if (c is Behaviour b)
				Engine.ActivationChanged(b, false);
			return c;
		}

		/// <summary>The first active object with that name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (var go in Engine.Objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	/// <summary>A component that the marked one needs on its object; AddComponent adds it first.</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
			this.type = type;
		}

		public readonly Type type;
	}
}
