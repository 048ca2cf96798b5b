// Stand-in for UnityEngine.GameObject: components in the order added, activity and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mIsAsset;
		internal bool mBuilt;
		internal bool mKeep;
		Transform mTransform;

		public GameObject(string inName)
		{
			name = inName;
			mTransform = new Transform();
			Attach(mTransform);
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Collider2D collider2D
		{
			get { return GetComponent<Collider2D>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		internal void Attach(Component inComponent)
		{
			inComponent.mGameObject = this;
			mComponents.Add(inComponent);
		}

		/// <summary>
		/// Nothing stops a second Transform or a second component of a [DisallowMultipleComponent]
		/// type, so this stub attaches the duplicate, unlike Unity, which refuses such a component
		/// and returns null.
		/// </summary>
		public Component AddComponent(Type inType)
		{
			Component component = (Component)Activator.CreateInstance(inType, true);
			Attach(component);
			Engine.Refresh(this);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < mComponents.Count; i++)
			{
				if (mComponents[i] is T)
				{
					return (T)(object)mComponents[i];
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			for (int i = 0; i < mComponents.Count; i++)
			{
				if (mComponents[i] is T)
				{
					found.Add((T)(object)mComponents[i]);
				}
			}
			return found.ToArray();
		}

		public void SetActive(bool inbActive)
		{
			if (mActiveSelf != inbActive)
			{
				mActiveSelf = inbActive;
				Engine.Refresh(this);
			}
		}

		public void SendMessage(string inMethodName, object inValue = null)
		{
			Engine.Send(this, inMethodName, inValue);
		}

		public void BroadcastMessage(string inMethodName, object inValue = null)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			Engine.Send(this, inMethodName, inValue);
			for (int i = 0; i < mTransform.childCount; i++)
			{
				mTransform.GetChild(i).gameObject.BroadcastMessage(inMethodName, inValue);
			}
		}

		public static GameObject Find(string inName)
		{
			return Engine.Find(inName);
		}
	}
}
