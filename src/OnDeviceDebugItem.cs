/*
 * Base for IMGUI debug screens. The first OnGUI of any instance builds the shared static styles,
 * and GUIStart then runs once per instance. Each GUI pass draws a full-screen box titled with the
 * build name and a close button that destroys the object, then hands drawing to the subclass
 * through GUIMain. While mCurrentItem is set, this base draws nothing, so the child screen has the
 * display to itself.
 */
using UnityEngine;

public class OnDeviceDebugItem : MonoBehaviour {
	
	// Flags
	protected enum eFLAG {
		BLACK_CURTAIN	= 0x01,
		CLOSE_BUTTON	= 0x02,
	};
	/// <summary>
	/// Both flags are on by default; a subclass clears a bit to drop the curtain or the close
	/// button.
	/// </summary>
	protected eFLAG mFlag = eFLAG.BLACK_CURTAIN | eFLAG.CLOSE_BUTTON;
	
	/// <summary>
	/// The button is 120 by 88, placed 44 in from the left and bottom edges; on a 1080-high screen
	/// its top is at 1080 - (88 + 44) = 948.
	/// </summary>
	private Vector2 mCloseSize = new Vector2 (120, 44 + 44);
	private float mCloseOuterSpace = 44;

	// Build
	private string mBuildName;
	private bool mInitGUI = false;
	
	// OriginalItem
	[SerializeField]
	protected string mItemName;
	[SerializeField]
	protected GameObject[] mChildItems;
	protected GameObject mCurrentItem;
	
	// Text
	protected string mCloseText = "close";
	
	// Styles
	public static GUIStyle mStyleBox;
	public static GUIStyle mStyleButton;
	public static GUIStyle mStyleLabel;
	public static GUIStyle mStyleTextArea;
	static bool mInitStyle = true;

	public string itemName{
		get { return mItemName; }
	}
	
	void Start () {
		
		if (mBuildName == null) {
			mBuildName = "unknown";
		}
		// With no name set, the box title reads "Build unknown".
		mBuildName = "Build "+mBuildName;
	}
	
	void OnGUI () {
		
		if(mInitStyle){
			mStyleButton = new GUIStyle("Button");
			mStyleButton.fontSize = 14;
			mStyleBox = new GUIStyle("Box");
			mStyleBox.fontSize = 14;
			mStyleLabel = new GUIStyle("Label");
			mStyleLabel.wordWrap = false;
			mStyleLabel.fontSize = 14;
			mStyleTextArea = new GUIStyle("TextArea");
			mStyleTextArea.wordWrap = false;
			mStyleTextArea.fontSize = 14;
			mInitStyle = false;
		}
		
		if(!mInitGUI){
			GUIStart();
			mInitGUI = true;
		}
		
		// 子アイテムが有効なら、何もしない
		if (mCurrentItem != null){
			return;
		}
		
		// 黒幕
		if ((mFlag & eFLAG.BLACK_CURTAIN) != 0) {
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), mBuildName, mStyleBox);
		}
		
		// CLOSE
		if ((mFlag & eFLAG.CLOSE_BUTTON) != 0) {
			if (GUI.Button(new Rect(mCloseOuterSpace, Screen.height - (mCloseSize.y + mCloseOuterSpace), mCloseSize.x, mCloseSize.y), mCloseText, mStyleButton)) { 
				GameObject.Destroy(gameObject);
				return;
			}
		}
		
		GUIMain();
	}
	
	public virtual void GUIStart()
	{}
	public virtual void GUIMain()
	{}
	public virtual void GUIChange()
	{}
}
