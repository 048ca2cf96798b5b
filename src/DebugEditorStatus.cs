using UnityEngine;

public class DebugEditorStatus : MonoBehaviour
{
	private static DebugEditorStatus instance = null;

	public static DebugEditorStatus GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(DebugEditorStatus)) as DebugEditorStatus;

			if (instance == null)
			{
				instance = new GameObject("DebugEditorStatus").AddComponent<DebugEditorStatus>();
				DontDestroyOnLoad(instance.gameObject);
			}
		}

		return instance;
	}

	/// <summary>
	/// Writes what the debug menu changed to the saved preferences.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.Save();
	}
}
