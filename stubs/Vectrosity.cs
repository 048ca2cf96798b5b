// Stand-in for Vectrosity's VectorLine: keeps a line's points, width, colour, material and
// whether it is shown; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public enum Joins
	{
		None,
		Weld,
	}

	public class VectorLine
	{
		static Camera mCamera3D;
		public Vector3[] points3;
		public Color color;
		public float width;
		public Material material;
		public Transform drawTransform;
		public Joins joins;
		public bool active = true;

		public static void SetCamera3D(Camera inCamera)
		{
			mCamera3D = inCamera;
		}

		public static VectorLine SetLine3D(Color inColor, params Vector3[] inPoints)
		{
			VectorLine line = new VectorLine();
			line.color = inColor;
			line.points3 = inPoints;
			return line;
		}

		public void SetWidth(float inWidth, int inIndex)
		{
			width = inWidth;
		}

		public void SetColor(Color inColor)
		{
			color = inColor;
		}
	}
}
