// Stand-in for UnityEngine.Camera: an orthographic camera looking along +z.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.Find("Main Camera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public float aspect
		{
			get { return Screen.width * rect.width / (Screen.height * rect.height); }
		}

		public Vector3 WorldToScreenPoint(Vector3 inPosition)
		{
			Vector3 center = transform.position;
			float halfWidth = orthographicSize * aspect;
			return new Vector3(
				(rect.x + (inPosition.x - center.x + halfWidth) / (2f * halfWidth) * rect.width) * Screen.width,
				(rect.y + (inPosition.y - center.y + orthographicSize) / (2f * orthographicSize) * rect.height) * Screen.height,
				inPosition.z - center.z);
		}

		// A screen point's z is its distance in front of the camera, so z = 0 gives the camera's z.
		public Vector3 ScreenToWorldPoint(Vector3 inPosition)
		{
			Vector3 center = transform.position;
			float u = (inPosition.x / Screen.width - rect.x) / rect.width;
			float v = (inPosition.y / Screen.height - rect.y) / rect.height;
			return new Vector3(center.x + (u * 2f - 1f) * orthographicSize * aspect,
				center.y + (v * 2f - 1f) * orthographicSize, center.z + inPosition.z);
		}
	}
}
