/*
 * Sets a label's horizontal character spacing for the current language by indexing the serialized
 * offsets with the region's enum value; a missing entry gives 0, and widgets that are not labels
 * are left alone.
 */
using UnityEngine;
	
	public class SpacingOffsets : MonoBehaviour {
	
		[SerializeField]
		private int[]	mLanguageOffsets;
	
		// Use this for initialization
		void Start()
		{
			UIWidget lWidget = GetComponent<UIWidget>();
			
			// Test label
			UILabel lLabel = lWidget as UILabel;
			
			if (lLabel != null)
			{
				int lOffsetIndex = (int)LocalizationManager.GetInstance().mCurrentLanguage;
				if (lOffsetIndex < mLanguageOffsets.Length)
				{
					lLabel.spacingX = mLanguageOffsets[lOffsetIndex];
				}
				else
				{
					lLabel.spacingX = 0;
				}
			}
		}
	
	}
