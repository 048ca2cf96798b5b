// Stand-ins for the colliders, Rigidbody2D and Physics2D: overlap tests that send
// OnTriggerEnter2D and find the collider under a point; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		// Half the box's size, or the circle's radius in x, in world units.
		internal virtual Vector2 halfSize
		{
			get { return Vector2.zero; }
		}

		internal bool Overlaps(Vector2 inCenter, Vector2 inHalfSize, bool inbCircle)
		{
			Vector2 center = transform.position;
			Vector2 half = halfSize;
			bool bCircle = this is CircleCollider2D;
			if (bCircle && !inbCircle)
			{
				return OverlapsBox(center, half.x, inCenter, inHalfSize);
			}
			if (!bCircle && inbCircle)
			{
				return OverlapsBox(inCenter, inHalfSize.x, center, half);
			}
			Vector2 offset = center - inCenter;
			if (bCircle)
			{
				return offset.x * offset.x + offset.y * offset.y <= (half.x + inHalfSize.x) * (half.x + inHalfSize.x);
			}
			return Mathf.Abs(offset.x) <= half.x + inHalfSize.x && Mathf.Abs(offset.y) <= half.y + inHalfSize.y;
		}

		static bool OverlapsBox(Vector2 inCircle, float inRadius, Vector2 inBox, Vector2 inHalfSize)
		{
			float dx = System.Math.Max(Mathf.Abs(inCircle.x - inBox.x) - inHalfSize.x, 0f);
			float dy = System.Math.Max(Mathf.Abs(inCircle.y - inBox.y) - inHalfSize.y, 0f);
			return dx * dx + dy * dy <= inRadius * inRadius;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 halfSize
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Vector2(radius * System.Math.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)), 0f);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 halfSize
		{
			get { return new Vector2(Mathf.Abs(size.x * transform.lossyScale.x) / 2f, Mathf.Abs(size.y * transform.lossyScale.y) / 2f); }
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public bool fixedAngle;
		public Vector2 velocity;
		public float angularVelocity;
		public float inertia;
		public float mass = 1f;

		/// <summary>
		/// Adds force over mass to velocity at once, like Unity's Impulse mode; Unity's default
		/// Force mode also multiplies by the physics step.
		/// </summary>
		public void AddForce(Vector2 inForce)
		{
			velocity = velocity + inForce / mass;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		internal static HashSet<(Collider2D, Collider2D)> mTouching = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> mIgnored = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders()
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject go in Engine.mObjects)
			{
				if (go.mBuilt && go.activeInHierarchy)
				{
					found.AddRange(System.Array.FindAll(go.GetComponents<Collider2D>(), c => c.enabled));
				}
			}
			return found;
		}

		/// <summary>
		/// The direction is ignored: this gives the first enabled collider containing the origin,
		/// while Unity casts a ray along the direction.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 inOrigin, Vector2 inDirection)
		{
			RaycastHit2D hit = new RaycastHit2D();
			hit.collider = Colliders().Find(c => c.Overlaps(inOrigin, Vector2.zero, true));
			return hit;
		}

		public static void IgnoreCollision(Collider2D inA, Collider2D inB)
		{
			mIgnored.Add((inA, inB));
			mIgnored.Add((inB, inA));
		}

		// Each frame: a trigger that starts to overlap another collider tells both objects.
		internal static void CheckTriggers()
		{
			// No Rigidbody2D is needed and no OnTriggerStay2D or OnTriggerExit2D is sent, unlike
			// Unity, which needs a Rigidbody2D on one side and sends both.
			List<Collider2D> colliders = Colliders();
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					(Collider2D, Collider2D) key = (a, b);
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !mIgnored.Contains(key)
						&& a.Overlaps(b.transform.position, b.halfSize, b is CircleCollider2D))
					{
						touching.Add(key);
						if (!mTouching.Contains(key))
						{
							Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
							Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
						}
					}
				}
			}
			mTouching = touching;
		}
	}
}
