// Stand-in for Unity's Object: names, Destroy at the end of the frame, Instantiate as a deep copy,
// and `== null` / `if (obj)` false once destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			if (!aLive || !bLive) return aLive == bLive;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if (o) Engine.QueueDestroy(o, Time.time + t); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Active())
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// Assets (materials, textures) copy as plain objects; scene objects are cloned by the engine.
		internal virtual Object CloneAsset() { Object copy = (Object)MemberwiseClone(); copy.destroyed = false; return copy; }
	}

	public class SerializeField : Attribute { }
	/// <summary>
	/// The type argument is thrown away in this stub, while Unity's RequireComponent keeps it so
	/// the named component is added alongside this one.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
}
