// Stand-in for NGUI's tweens: an enabled tween plays on its own after its delay, moves its value
// each frame over its duration, and at the end disables itself and runs onFinished; a looping one starts over.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
	}

	public Style style;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;
	float mWaited;

	void OnEnable()
	{
		mWaited = 0f;
	}

	void Update()
	{
		mWaited += Time.deltaTime;
		if (mWaited <= delay)
		{
			return;
		}
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (style == Style.Loop && mFactor > 1f)
		{
			mFactor -= 1f;
		}
		Sample(Mathf.Clamp01(mFactor));
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void ResetToBeginning()
	{
		mFactor = 0f;
		mWaited = 0f;
		Sample(0f);
	}

	public void ResetToEnd()
	{
		mFactor = 1f;
		Sample(1f);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	protected abstract void Sample(float inFactor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float inFactor)
	{
		transform.localPosition = Vector3.Lerp(from, to, inFactor);
	}
}

// Rotation is not modelled: the tween keeps its angles in value.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public Vector3 value;

	protected override void Sample(float inFactor)
	{
		value = Vector3.Lerp(from, to, inFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float inFactor)
	{
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, inFactor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float inFactor)
	{
		if (GetComponent<UIWidget>() != null)
		{
			GetComponent<UIWidget>().color = Color.Lerp(from, to, inFactor);
		}
		else
		{
			GetComponent<SpriteRenderer>().color = Color.Lerp(from, to, inFactor);
		}
	}
}

public class TweenFill : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float inFactor)
	{
		GetComponent<UISprite>().fillAmount = Mathf.Lerp(from, to, inFactor);
	}
}
