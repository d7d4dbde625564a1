// Stand-in for the engine's Transform: parent and children, and positions without rotation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentField;
		internal Vector3 eulerAngles;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		internal Vector3 lossyScale
		{
			get
			{
				if (parentField == null)
					return localScale;
				var p = parentField.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		/// <summary>World position: the parent's world position plus the local position scaled by the parent.</summary>
		public Vector3 position
		{
			// Ignores rotation, unlike Unity, where the local position is also turned by the
			// parent's rotation.
			get
			{
				if (parentField == null)
					return localPosition;
				var s = parentField.lossyScale;
				var p = parentField.position;
				return new Vector3(p.x + localPosition.x * s.x, p.y + localPosition.y * s.y, p.z + localPosition.z * s.z);
			}
			set
			{
				if (parentField == null)
				{
					localPosition = value;
					return;
				}
				var s = parentField.lossyScale;
				var p = parentField.position;
				localPosition = new Vector3(Unscale(value.x - p.x, s.x), Unscale(value.y - p.y, s.y), Unscale(value.z - p.z, s.z));
			}
		}

		static float Unscale(float v, float s)
		{
			return s == 0f ? 0f : v / s;
		}

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var world = position;
			var before = Engine.ActiveStates(gameObject);
			if (parentField != null)
				parentField.children.Remove(this);
			parentField = parent;
			if (parent != null)
				parent.children.Add(this);
			// Only the world position is kept, while Unity also keeps the world rotation and
			// scale.
			if (worldPositionStays)
				position = world;
			Engine.ActivationChanged(before);
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		/// <summary>A child by name, or by a path of names separated by '/'.</summary>
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var child in current.children)
					if (child.gameObject.name == part && child.gameObject)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}
	}
}
