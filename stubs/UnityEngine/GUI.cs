// Stand-ins for the IMGUI calls of the debug menu: a button reports the click the host fed for
// its label.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;

		public GUIStyle(string inName)
		{
		}
	}

	public static class GUI
	{
		public static string click;

		public static void Box(Rect inRect, string inText, GUIStyle inStyle)
		{
		}

		public static bool Button(Rect inRect, string inText, GUIStyle inStyle)
		{
			return GUILayout.Button(inText);
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect inRect) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Space(float inPixels) { }

		public static bool Button(string inText)
		{
			if (GUI.click != inText)
			{
				return false;
			}
			GUI.click = null;
			return true;
		}
	}
}
