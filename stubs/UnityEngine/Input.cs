// Stand-in for UnityEngine.Input: the touches and key that the host feeds for one frame.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static string keyDown;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int inIndex)
		{
			return touches[inIndex];
		}

		public static bool GetKeyDown(string inName)
		{
			return inName == keyDown;
		}
	}
}
