/*
 * On an OnClick message, opens mOpenURL unless it is null or empty.
 */
using UnityEngine;

public class URLOpener : MonoBehaviour {
	
	[SerializeField]
	string mOpenURL = string.Empty;
	
	void OnClick() {
		if (!string.IsNullOrEmpty(mOpenURL))
			Application.OpenURL(mOpenURL);
	}
}
