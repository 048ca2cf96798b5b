using UnityEngine;

public class BLLocalize : MonoBehaviour
{
	[SerializeField]
	public string mKey = string.Empty;

	void OnLocalize () { Localize(); }
	void OnEnable () { Localize(); }
	void Start () { if (LocalizationManager.GetInstance() != null) Localize(); }
	
	/// <summary>
	/// Manually re-localize the widget.
	/// </summary>
	
	public void Localize ()
	{			
		LocalizationManager localizationManager = LocalizationManager.GetInstance();
		UIWidget widget = GetComponent<UIWidget>();
		UILabel lbl = widget as UILabel;
		string key = string.Empty;
		
		if (lbl != null)
		{
			key = lbl.text;
			
			if (localizationManager.mCurrentLanguage == LocalizationRegion.Japanese 
				&& lbl.trueTypeFont.name.Equals("Arial") == false)
			{
				lbl.spacingX = -12;
			}
		}
		
		//If there is a supplied key, then use it. Otherwise, use the label for the key
		if (mKey.Equals(string.Empty) == false)
		{
			key = mKey;
		}
		
		string val = localizationManager.GetStringForKey(key);
		
		if (lbl != null) lbl.text = val;
	}
}
