// Stand-in for iTween: each call adds an iTween component to its target that, after its delay,
// moves along a path (straight segments), to an x, shakes, or sends a Color value each frame,
// then sends oncomplete to the target and removes itself. Keys are matched without case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeOutExpo,
	}

	public static class Defaults
	{
		public static EaseType easeType = EaseType.easeOutExpo;
		public static bool useRealTime;
	}

	public bool isPaused;
	string mKind;
	Hashtable mArgs;
	float mElapsed;
	bool mbRunning;
	Vector3 mStart;
	Vector3[] mPath;

	public static Hashtable Hash(params object[] inArgs)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < inArgs.Length; i += 2)
		{
			hash[inArgs[i]] = inArgs[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject inTarget, Hashtable inArgs)
	{
		Launch(inTarget, "move", inArgs);
	}

	public static void ValueTo(GameObject inTarget, Hashtable inArgs)
	{
		Launch(inTarget, "value", inArgs);
	}

	public static void ShakePosition(GameObject inTarget, Hashtable inArgs)
	{
		Launch(inTarget, "shake", inArgs);
	}

	static void Launch(GameObject inTarget, string inKind, Hashtable inArgs)
	{
		// Each call adds a further component; real iTween stops an older tween of the same type on
		// the target, so here two MoveTo calls run at once.
		iTween tween = inTarget.AddComponent<iTween>();
		tween.mKind = inKind;
		tween.mArgs = inArgs;
	}

	float GetFloat(string inKey, float inDefault)
	{
		return mArgs.Contains(inKey) ? Convert.ToSingle(mArgs[inKey]) : inDefault;
	}

	bool isLocal
	{
		get { return mArgs.Contains("islocal") && (bool)mArgs["islocal"]; }
	}

	Vector3 position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (isLocal)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	static float Ease(EaseType inEase, float inT)
	{
		if (inEase == EaseType.easeOutQuad)
		{
			return 1f - (1f - inT) * (1f - inT);
		}
		if (inEase == EaseType.easeOutExpo)
		{
			return inT >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * inT);
		}
		return inT;
	}

	void Update()
	{
		if (isPaused)
		{
			return;
		}
		// Always game time: Defaults.useRealTime is never read, while real iTween then runs on
		// real time.
		mElapsed += Time.deltaTime;
		float delay = GetFloat("delay", 0f);
		if (mElapsed < delay)
		{
			return;
		}
		if (!mbRunning)
		{
			mbRunning = true;
			mStart = position;
			mPath = mArgs.Contains("path") ? (Vector3[])mArgs["path"] : new Vector3[] { mStart, new Vector3(GetFloat("x", mStart.x), mStart.y, mStart.z) };
		}
		float time = GetFloat("time", 1f);
		float t = time > 0f ? Mathf.Clamp01((mElapsed - delay) / time) : 1f;
		float eased = Ease(mArgs.Contains("easetype") ? (EaseType)mArgs["easetype"] : Defaults.easeType, t);
		if (mKind == "value")
		{
			Color from = (Color)mArgs["from"];
			Color to = (Color)mArgs["to"];
			gameObject.SendMessage((string)mArgs["onupdate"], Color.Lerp(from, to, eased));
		}
		else if (mKind == "shake")
		{
			float fade = t >= 1f ? 0f : 1f - t;
			position = mStart + new Vector3(UnityEngine.Random.Range(-1f, 1f) * GetFloat("x", 0f), UnityEngine.Random.Range(-1f, 1f) * GetFloat("y", 0f), 0f) * fade;
		}
		else
		{
			position = PointOnPath(eased);
		}
		if (t >= 1f)
		{
			Destroy(this);
			if (mArgs.Contains("oncomplete"))
			{
				gameObject.SendMessage((string)mArgs["oncomplete"]);
			}
		}
	}

	// The point at inFraction of the path's length.
	Vector3 PointOnPath(float inFraction)
	{
		float length = 0f;
		for (int i = 1; i < mPath.Length; i++)
		{
			length += Vector3.Distance(mPath[i - 1], mPath[i]);
		}
		float left = inFraction * length;
		for (int i = 1; i < mPath.Length; i++)
		{
			float segment = Vector3.Distance(mPath[i - 1], mPath[i]);
			if (left <= segment && segment > 0f)
			{
				return Vector3.Lerp(mPath[i - 1], mPath[i], left / segment);
			}
			left -= segment;
		}
		return mPath[mPath.Length - 1];
	}
}
