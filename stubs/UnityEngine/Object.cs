// Stand-in for the engine's UnityEngine.Object: a name, and a destroyed object that compares equal to null.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		string nameField;

		/// <summary>A component's name is its object's.</summary>
		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : nameField; }
			set
			{
				if (this is Component c && c.gameObject != null)
					c.gameObject.name = value;
				else
					nameField = value;
			}
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aLives = a, bLives = b;
			if (!aLives || !bLives)
				return aLives == bLives;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original);
		}

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>The active objects, or the components on active objects, of that type in every scene.</summary>
		public static Object[] FindObjectsOfType(System.Type type)
		{
			var found = new System.Collections.Generic.List<Object>();
			foreach (var go in Engine.Objects)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c) && c)
						found.Add(c);
			}
			var result = (Object[])System.Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result[i] = found[i];
			return result;
		}

		/// <summary>The object's root outlives single scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			while (go != null && go.transform.parent != null)
				go = go.transform.parent.gameObject;
			if (go != null)
				go.keptOnLoad = true;
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
