// What the host needs to build levels in code: objects, components with their serialized fields
// set, labels, paired tweens and blank sprites.
using System;
using System.Reflection;
using UnityEngine;

public static class LevelBuilder
{
	// Not Arial, so Japanese labels get their narrower spacing.
	static readonly Font kFont = new Font("Mplus");

	public static GameObject Node(string inName, GameObject inParent, float inX = 0f, float inY = 0f, bool inbActive = true)
	{
		GameObject go = new GameObject(inName);
		go.transform.parent = inParent == null ? null : inParent.transform;
		go.transform.localPosition = new Vector3(inX, inY, 0f);
		go.SetActive(inbActive);
		return go;
	}

	// Adds a component and sets its fields from name and value pairs.
	public static T Add<T>(GameObject inObject, params object[] inFields) where T : Component
	{
		T component = inObject.AddComponent<T>();
		for (int i = 0; i + 1 < inFields.Length; i += 2)
		{
			Set(component, (string)inFields[i], inFields[i + 1]);
		}
		return component;
	}

	public static void Set(object inTarget, string inField, object inValue)
	{
		for (Type type = inTarget.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(inField, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null)
			{
				field.SetValue(inTarget, inValue);
				return;
			}
		}
		throw new ArgumentException("no field " + inField + " on " + inTarget.GetType());
	}

	// A label localized by its key, or a plain one for a null key.
	public static UILabel Label(string inName, GameObject inParent, string inKey, float inX = 0f, float inY = 0f)
	{
		UILabel label = Add<UILabel>(Node(inName, inParent, inX, inY), "trueTypeFont", kFont);
		if (inKey != null)
		{
			Add<BLLocalize>(label.gameObject, "mKey", inKey);
		}
		return label;
	}

	// A title label with its key, and the plain label beside it that the game fills.
	public static UILabel Value(string inName, GameObject inParent, string inKey, float inY)
	{
		return Label("Value", Label(inName, inParent, inKey, -150f, inY).gameObject, null, 300f, 0f);
	}

	public static UISprite SpriteWidget(string inName, GameObject inParent, float inX = 0f, float inY = 0f, bool inbActive = true)
	{
		return Add<UISprite>(Node(inName, inParent, inX, inY, inbActive), "spriteName", inName);
	}

	public static SpriteRenderer WorldSprite(string inName, GameObject inParent, float inX, float inY, float inWidth, float inHeight, bool inbActive = true)
	{
		return Add<SpriteRenderer>(Node(inName, inParent, inX, inY, inbActive), "sprite", Blank(inName, inWidth, inHeight));
	}

	public static Sprite Blank(string inName, float inWidth = 1f, float inHeight = 1f)
	{
		return new Sprite(inName, inWidth, inHeight);
	}

	// Two tweens of one kind, both waiting: [0] shows (inHidden to inShown), [1] hides; each runs
	// the named method of inTarget when it ends.
	public static void Tweens<T>(GameObject inObject, object inShown, object inHidden, MonoBehaviour inTarget, string inOnShown, string inOnHidden) where T : UITweener
	{
		for (int i = 0; i < 2; i++)
		{
			T tween = Add<T>(inObject, "from", i == 0 ? inHidden : inShown, "to", i == 0 ? inShown : inHidden, "duration", 0.3f);
			tween.enabled = false;
			string method = i == 0 ? inOnShown : inOnHidden;
			if (method != null)
			{
				tween.onFinished.Add(new EventDelegate(inTarget, method));
			}
		}
	}
}
