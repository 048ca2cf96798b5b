// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject.transform; }
		}

		public override string name
		{
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}

		public Collider collider
		{
			get { return mGameObject.collider; }
		}

		public Collider2D collider2D
		{
			get { return mGameObject.collider2D; }
		}

		public Renderer renderer
		{
			get { return mGameObject.renderer; }
		}

		public Camera camera
		{
			get { return mGameObject.camera; }
		}

		public T GetComponent<T>()
		{
			return mGameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return mGameObject.GetComponents<T>();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled != value)
				{
					mEnabled = value;
					Engine.Refresh(mGameObject);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mLive;
		internal bool mStarted;

		/// <summary>
		/// The delay counts on the engine's clock, which moves a fixed 1/60 second per Frame, not
		/// on real time as in Unity.
		/// </summary>
		public void Invoke(string inMethodName, float inTime)
		{
			Engine.AddInvoke(this, inMethodName, inTime);
		}
	}
}
