// Stand-in for UnityEngine.Transform: world position is the parent's plus the local one; no rotation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 worldPosition = position;
				if (mParent != null)
				{
					mParent.mChildren.Remove(this);
				}
				mParent = value;
				if (mParent != null)
				{
					mParent.mChildren.Add(this);
				}
				position = worldPosition;
				Engine.Refresh(gameObject);
			}
		}

		public Transform root
		{
			get { return mParent == null ? this : mParent.root; }
		}

		public Vector3 position
		{
			// Local position is added without the parent's scale: a parent at (2,0) with scale 2
			// and local (1,0) give (3,0) here, (4,0) in Unity.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 scale = mParent == null ? Vector3.one : mParent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public Transform GetChild(int inIndex)
		{
			return mChildren[inIndex];
		}

		public void Translate(Vector3 inTranslation)
		{
			position = position + inTranslation;
		}

		public Transform Find(string inPath)
		{
			Transform found = this;
			foreach (string part in inPath.Split('/'))
			{
				found = found.mChildren.Find(t => t.name == part);
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}
	}
}
