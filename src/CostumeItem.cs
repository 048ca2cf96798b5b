using UnityEngine;

public class CostumeItem : MonoBehaviour {

	public string mCostumeID; // The costume's uid.
}
