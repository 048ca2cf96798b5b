// Stand-in for the NGUI widgets the game uses: labels, sprites, grids, sliders, sprite animations,
// the UI root and event delegates. Nothing is drawn; each keeps what the game sets.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int spacingX;
	public Font trueTypeFont;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;

	public void MakePixelPerfect()
	{
	}
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

// Lays its children out in rows of maxPerLine (0: one row), cellWidth and cellHeight apart.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			int column = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			transform.GetChild(i).localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0f);
		}
	}

	public Transform GetChild(int inIndex)
	{
		return transform.GetChild(inIndex);
	}
}

public class UISlider : MonoBehaviour
{
	public delegate void OnDragFinished();

	[SerializeField]
	float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;

	// A new value runs onChange.
	public float value
	{
		get { return mValue; }
		set
		{
			if (mValue != value)
			{
				mValue = value;
				EventDelegate.Execute(onChange);
			}
		}
	}

	public void ForceUpdate()
	{
	}
}

// Shows namePrefix + frame index on its UISprite, frameCount frames at framesPerSecond.
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = string.Empty;
	public int frameCount = 1;
	public float framesPerSecond = 30f;
	public bool loop = true;
	bool mbPlaying = true;
	int mIndex;
	float mDelta;

	public bool isPlaying
	{
		get { return mbPlaying; }
	}

	void Update()
	{
		if (!mbPlaying)
		{
			return;
		}
		mDelta += Time.deltaTime;
		if (mDelta >= 1f / framesPerSecond)
		{
			mDelta = 0f;
			if (++mIndex >= frameCount)
			{
				mIndex = 0;
				mbPlaying = loop;
			}
			GetComponent<UISprite>().spriteName = namePrefix + mIndex;
		}
	}

	public void ResetToBeginning()
	{
		mbPlaying = true;
		mIndex = 0;
		mDelta = 0f;
		GetComponent<UISprite>().spriteName = namePrefix + mIndex;
	}
}

public class UIRoot : MonoBehaviour
{
	public static void Broadcast(string inFunctionName, object inParameter)
	{
		foreach (UIRoot root in FindObjectsOfType<UIRoot>())
		{
			root.gameObject.BroadcastMessage(inFunctionName, inParameter);
		}
	}
}

// A target and the name of its method, run by name.
[System.Serializable]
public class EventDelegate
{
	[SerializeField]
	MonoBehaviour mTarget;
	[SerializeField]
	string mMethodName;

	public EventDelegate(MonoBehaviour inTarget, string inMethodName)
	{
		mTarget = inTarget;
		mMethodName = inMethodName;
	}

	public static void Execute(List<EventDelegate> inList)
	{
		if (inList != null)
		{
			foreach (EventDelegate eventDelegate in inList.ToArray())
			{
				Engine.Call(eventDelegate.mTarget, eventDelegate.mMethodName, null);
			}
		}
	}
}
