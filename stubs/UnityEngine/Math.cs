// Stand-ins for the engine's math types: Vector2, Vector3, Color, Rect, Bounds, Plane, Mathf,
// Random and GeometryUtility (a real test against an orthographic camera's view box).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float inX, float inY)
		{
			x = inX;
			y = inY;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		public void Normalize()
		{
			float length = Mathf.Sqrt(x * x + y * y);
			this = length > 1e-5f ? new Vector2(x / length, y / length) : zero;
		}

		public static Vector2 operator +(Vector2 inA, Vector2 inB) { return new Vector2(inA.x + inB.x, inA.y + inB.y); }
		public static Vector2 operator -(Vector2 inA, Vector2 inB) { return new Vector2(inA.x - inB.x, inA.y - inB.y); }
		public static Vector2 operator *(Vector2 inA, float inScale) { return new Vector2(inA.x * inScale, inA.y * inScale); }
		public static Vector2 operator /(Vector2 inA, float inScale) { return new Vector2(inA.x / inScale, inA.y / inScale); }
		public static implicit operator Vector2(Vector3 inVector) { return new Vector2(inVector.x, inVector.y); }
		public static implicit operator Vector3(Vector2 inVector) { return new Vector3(inVector.x, inVector.y, 0f); }

		public override string ToString()
		{
			return string.Format("({0:0.##}, {1:0.##})", x, y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float inX, float inY, float inZ)
		{
			x = inX;
			y = inY;
			z = inZ;
		}

		public Vector3(float inX, float inY) : this(inX, inY, 0f)
		{
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public float magnitude
		{
			get { return Mathf.Sqrt(x * x + y * y + z * z); }
		}

		public static float Distance(Vector3 inA, Vector3 inB)
		{
			return (inA - inB).magnitude;
		}

		public static Vector3 Lerp(Vector3 inFrom, Vector3 inTo, float inT)
		{
			inT = Mathf.Clamp01(inT);
			return inFrom + (inTo - inFrom) * inT;
		}

		public static Vector3 operator +(Vector3 inA, Vector3 inB) { return new Vector3(inA.x + inB.x, inA.y + inB.y, inA.z + inB.z); }
		public static Vector3 operator -(Vector3 inA, Vector3 inB) { return new Vector3(inA.x - inB.x, inA.y - inB.y, inA.z - inB.z); }
		public static Vector3 operator *(Vector3 inA, float inScale) { return new Vector3(inA.x * inScale, inA.y * inScale, inA.z * inScale); }
		public static Vector3 operator /(Vector3 inA, float inScale) { return new Vector3(inA.x / inScale, inA.y / inScale, inA.z / inScale); }
		/// <summary>
		/// Equals accepts a difference shorter than 1e-5, as Unity's == operator does; Unity's
		/// Equals compares each field exactly, and this stub has no == operator for Vector3.
		/// </summary>
		public override bool Equals(object inOther)
		{
			return inOther is Vector3 && (this - (Vector3)inOther).magnitude < 1e-5f;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float inR, float inG, float inB, float inA = 1f)
		{
			r = inR;
			g = inG;
			b = inB;
			a = inA;
		}

		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }

		public static Color Lerp(Color inFrom, Color inTo, float inT)
		{
			inT = Mathf.Clamp01(inT);
			return new Color(inFrom.r + (inTo.r - inFrom.r) * inT, inFrom.g + (inTo.g - inFrom.g) * inT,
				inFrom.b + (inTo.b - inFrom.b) * inT, inFrom.a + (inTo.a - inFrom.a) * inT);
		}

		public override string ToString()
		{
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float inX, float inY, float inWidth, float inHeight)
		{
			x = inX;
			y = inY;
			width = inWidth;
			height = inHeight;
		}

		public static bool operator ==(Rect inA, Rect inB)
		{
			return inA.x == inB.x && inA.y == inB.y && inA.width == inB.width && inA.height == inB.height;
		}

		public static bool operator !=(Rect inA, Rect inB)
		{
			return !(inA == inB);
		}

		public override bool Equals(object inOther)
		{
			return inOther is Rect && this == (Rect)inOther;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ width.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", x, y, width, height);
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 inCenter, Vector3 inSize)
		{
			center = inCenter;
			size = inSize;
		}

		public Vector3 min
		{
			get { return center - size / 2f; }
		}

		public Vector3 max
		{
			get { return center + size / 2f; }
		}
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		/// <summary>
		/// The normal is kept as given, unlike Unity, which normalizes it, so GetDistanceToPoint
		/// scales with its length: normal (2,0,0) through the origin gives 4 for a point at x=2,
		/// not 2.
		/// </summary>
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal;
			distance = -(inNormal.x * inPoint.x + inNormal.y * inPoint.y + inNormal.z * inPoint.z);
		}

		public float GetDistanceToPoint(Vector3 inPoint)
		{
			return normal.x * inPoint.x + normal.y * inPoint.y + normal.z * inPoint.z + distance;
		}
	}

	public static class GeometryUtility
	{
		// The six planes of the camera's view box, normals pointing inside.
		public static Plane[] CalculateFrustumPlanes(Camera inCamera)
		{
			// Unlike Unity, which uses the camera's full projection and rotation, this always
			// builds an axis-aligned box looking along +z, as for an orthographic camera:
			// orthographicSize 5 and aspect 1.6 put the side planes 8 units either side of the
			// camera's x.
			Vector3 center = inCamera.transform.position;
			float halfHeight = inCamera.orthographicSize;
			float halfWidth = halfHeight * inCamera.aspect;
			return new Plane[]
			{
				new Plane(new Vector3(1f, 0f, 0f), center - new Vector3(halfWidth, 0f, 0f)),
				new Plane(new Vector3(-1f, 0f, 0f), center + new Vector3(halfWidth, 0f, 0f)),
				new Plane(new Vector3(0f, 1f, 0f), center - new Vector3(0f, halfHeight, 0f)),
				new Plane(new Vector3(0f, -1f, 0f), center + new Vector3(0f, halfHeight, 0f)),
				new Plane(new Vector3(0f, 0f, 1f), center + new Vector3(0f, 0f, inCamera.nearClipPlane)),
				new Plane(new Vector3(0f, 0f, -1f), center + new Vector3(0f, 0f, inCamera.farClipPlane)),
			};
		}

		// False when the box lies wholly outside one of the planes.
		public static bool TestPlanesAABB(Plane[] inPlanes, Bounds inBounds)
		{
			foreach (Plane plane in inPlanes)
			{
				Vector3 farthest = inBounds.center;
				farthest.x += plane.normal.x >= 0f ? inBounds.size.x / 2f : -inBounds.size.x / 2f;
				farthest.y += plane.normal.y >= 0f ? inBounds.size.y / 2f : -inBounds.size.y / 2f;
				farthest.z += plane.normal.z >= 0f ? inBounds.size.z / 2f : -inBounds.size.z / 2f;
				if (plane.GetDistanceToPoint(farthest) < 0f)
				{
					return false;
				}
			}
			return true;
		}
	}

	public static class Mathf
	{
		public static float Sin(float inValue) { return (float)Math.Sin(inValue); }
		public static float Cos(float inValue) { return (float)Math.Cos(inValue); }
		public static float Sqrt(float inValue) { return (float)Math.Sqrt(inValue); }
		public static float Abs(float inValue) { return Math.Abs(inValue); }
		public static float Round(float inValue) { return (float)Math.Round(inValue); }
		public static float Clamp01(float inValue) { return Math.Max(0f, Math.Min(1f, inValue)); }
		public static int Min(int inA, int inB) { return Math.Min(inA, inB); }

		public static float Lerp(float inFrom, float inTo, float inT)
		{
			return inFrom + (inTo - inFrom) * Clamp01(inT);
		}
	}

	public static class Random
	{
		static System.Random mRandom = new System.Random();

		/// <summary>
		/// Reseeding builds a new System.Random, so a given seed gives other numbers than in Unity,
		/// whose seed can also be read back.
		/// </summary>
		public static int seed
		{
			set { mRandom = new System.Random(value); }
		}

		// Max exclusive.
		public static int Range(int inMin, int inMax)
		{
			return inMax <= inMin ? inMin : mRandom.Next(inMin, inMax);
		}

		// Max inclusive.
		public static float Range(float inMin, float inMax)
		{
			return inMin + (float)mRandom.NextDouble() * (inMax - inMin);
		}
	}
}
