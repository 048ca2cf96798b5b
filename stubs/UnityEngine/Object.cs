// Stand-in for UnityEngine.Object: a destroyed object compares equal to null, as in the engine.
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		string mName = string.Empty;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		public static bool operator ==(Object inA, Object inB)
		{
			bool bANull = (object)inA == null || inA.mDestroyed;
			bool bBNull = (object)inB == null || inB.mDestroyed;
			if (bANull || bBNull)
			{
				return bANull && bBNull;
			}
			return ReferenceEquals(inA, inB);
		}

		public static bool operator !=(Object inA, Object inB)
		{
			return !(inA == inB);
		}

		public static implicit operator bool(Object inObject)
		{
			return inObject != null;
		}

		public override bool Equals(object inOther)
		{
			return ReferenceEquals(this, inOther) || (inOther == null && mDestroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gives the bare name, while Unity adds the type in brackets.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		public static Object Instantiate(Object inOriginal)
		{
			// Only a GameObject can be cloned here; a component throws InvalidCastException, while
			// Unity clones its object.
			return Engine.Clone((GameObject)inOriginal);
		}

		public static void Destroy(Object inObject, float inDelay = 0f)
		{
			Engine.Destroy(inObject, inDelay);
		}

		public static void DestroyImmediate(Object inObject)
		{
			Engine.DestroyNow(inObject);
		}

		public static void DontDestroyOnLoad(Object inObject)
		{
			GameObject go = inObject is Component ? ((Component)inObject).gameObject : (GameObject)inObject;
			// Marks the root even for a child, where Unity only warns.
			go.transform.root.gameObject.mKeep = true;
		}

		public static Object FindObjectOfType(Type inType)
		{
			Object[] found = FindObjectsOfType(inType);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type inType)
		{
			return Engine.FindAll(inType);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string inMenuName)
		{
		}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type inType)
		{
		}
	}
}
