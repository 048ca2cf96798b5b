// The host's command runner: what the engine and the player's fingers do, one typed command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Printed by slide and send when Tappable rejects the target or the argument object, so a
	/// missing path is reported instead of throwing.
	/// </summary>
	const string kNotThere = "  not there, hidden or not tappable";

	public Host()
	{
		// Registers the level builders and resources once, so Start and any level load made later
		// in a frame can find them by name.
		Levels.Register();
	}

	// A fresh engine with the title loaded and started, as it is before the first tap.
	public void Start()
	{
		// The order matters: the title is loaded into the freshly reset engine, and one Frame runs
		// so its objects are started before the first command.
		Engine.Reset();
		Engine.LoadLevelNow("TitleScreen");
		Engine.Frame();
	}

	// Runs one command; false once the program should end.
	public bool Run(string inLine)
	{
		// Every line is echoed, blanks and # lines included, so the transcript shows each command
		// beside its output.
		Console.WriteLine("> " + inLine);
		string[] words = inLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # do nothing; returning true keeps
		// the program reading.
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		try
		{
			// Only four exception kinds become a "cannot" line: a missing word gives
			// IndexOutOfRangeException, a bad number FormatException, a null from Find
			// NullReferenceException, and a bad enum name or a short gui line an
			// ArgumentException. Any other exception leaves Run.
			return Execute(inLine, words);
		}
		catch (Exception e) when (e is NullReferenceException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine("  cannot: " + e.Message);
			return true;
		}
	}

	bool Execute(string inLine, string[] inWords)
	{
		switch (inWords[0])
		{
			case "wait":
				// Seconds become frames at 60 per second, rounded: "wait 0.5" gives 30 frames,
				// "wait 0.01" gives 0.6, which rounds to 1. A negative time runs none, and the
				// loop stops as soon as the engine quits.
				for (int i = (int)Math.Round(Number(inWords[1]) * 60f); i > 0 && !Engine.quit; i--)
				{
					Engine.Frame();
				}
				break;
			case "send":
				// The argument is optional: with three words null is passed, and inbHasArgument
				// stays false so it is not checked for tappability.
				Send(Find(inWords[1]), inWords[2], inWords.Length > 3 ? Find(inWords[3]) : null, inWords.Length > 3);
				break;
			case "touch":
				// The x and y are world coordinates, turned into screen pixels through the main
				// camera, so a touch can aim at an object's shown position.
				Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(Number(inWords[2]), Number(inWords[3]), 0f));
				// The phase name ignores case, so "began" works. The touch lasts exactly one frame
				// and is cleared again below.
				Input.touches = new Touch[] { new Touch { phase = Enum.Parse<TouchPhase>(inWords[1], true), position = screen } };
				Engine.Frame();
				Input.touches = new Touch[0];
				break;
			case "key":
				// The key is held down for a single frame only.
				Input.keyDown = inWords[1];
				Engine.Frame();
				Input.keyDown = null;
				break;
			case "gui":
				// The text after "gui " is the button label, so it may contain spaces: "gui Start
				// Game" gives "Start Game".
				GUI.click = inLine.Substring(inLine.IndexOf("gui") + 4);
				Engine.Frame();
				// The frame clears GUI.click when a button takes it. A value that is still set is
				// reported as missing, then cleared so it cannot fire on a later frame.
				if (GUI.click != null)
				{
					Console.WriteLine("  no button " + GUI.click);
				}
				GUI.click = null;
				break;
			case "slide":
				GameObject sliderObject = Find(inWords[1]);
				if (!Tappable(sliderObject))
				{
					Console.WriteLine(kNotThere);
					break;
				}
				UISlider slider = sliderObject.GetComponent<UISlider>();
				// The value is set directly, then the drag-finished callback runs once, as it
				// would after a drag ends.
				slider.value = Number(inWords[2]);
				if (slider.onDragFinished != null)
				{
					slider.onDragFinished();
				}
				break;
			case "show":
				// With a path, the rest of the line after "show " is used, so root names with
				// spaces such as "UI Root" work. With no path, every root is printed.
				foreach (GameObject go in inWords.Length > 1 ? new GameObject[] { Find(inLine.Substring(inLine.IndexOf("show") + 5)) } : Engine.roots)
				{
					Show(go, "  ");
				}
				break;
			case "screen":
				Screen.width = int.Parse(inWords[1]);
				Screen.height = int.Parse(inWords[2]);
				break;
			case "prefs":
				// Sorted by key, with invariant formatting, so the output does not depend on the
				// insertion order or the machine's culture.
				foreach (KeyValuePair<string, object> pair in PlayerPrefs.all.OrderBy(p => p.Key))
				{
					Console.WriteLine("  " + pair.Key + " = " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
				}
				break;
			case "seed":
				UnityEngine.Random.seed = int.Parse(inWords[1]);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("  unknown command");
				break;
		}
		// Any command ends the program if the engine quit while it ran, for example after a tap on
		// a quit button.
		return !Engine.quit;
	}

	static float Number(string inText)
	{
		// An invariant culture, so "0.5" always parses with a dot whatever the machine's locale.
		return float.Parse(inText, CultureInfo.InvariantCulture);
	}

	// A root by name, then children by name or by index.
	public static GameObject Find(string inPath)
	{
		// "TitleScreenRoot/Buttons/0" takes the root by name, then Buttons by name, then child 0,
		// which is the Start label. The first root with a matching name wins.
		GameObject found = null;
		foreach (string part in inPath.Split('/'))
		{
			int index;
			if (found == null)
			{
				found = Engine.roots.FirstOrDefault(go => go.name == part);
			}
			else if (int.TryParse(part, out index) && index < found.transform.childCount)
			{
				found = found.transform.GetChild(index).gameObject;
			}
			else
			{
				Transform child = found.transform.Find(part);
				found = child == null ? null : child.gameObject;
			}
			// Any part that does not match ends the search with null.
			if (found == null)
			{
				return null;
			}
		}
		return found;
	}

	// A tap reaches only a shown object whose collider, if it has one, is on.
	static bool Tappable(GameObject inObject)
	{
		return inObject != null && inObject.activeInHierarchy && (inObject.collider == null || inObject.collider.enabled);
	}

	// What a tapped button does: the method on the target, with the argument object, or its
	// component of the parameter's type.
	static void Send(GameObject inTarget, string inMethod, GameObject inArgument, bool inbHasArgument)
	{
		// The argument object is checked only when one was given.
		if (!Tappable(inTarget) || (inbHasArgument && !Tappable(inArgument)))
		{
			Console.WriteLine(kNotThere);
			return;
		}
		// Behaviours are tried in component order, and the first one with the method gets the
		// call; the rest are not called.
		foreach (MonoBehaviour behaviour in inTarget.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = Engine.FindMethod(behaviour.GetType(), inMethod);
			if (method != null)
			{
				// A method with one parameter receives the argument as that parameter's type: a
				// GameObject as is, otherwise the argument's first component of that type. A
				// parameterless method is treated as taking a GameObject.
				Type type = method.GetParameters().Length == 1 ? method.GetParameters()[0].ParameterType : typeof(GameObject);
				Engine.Call(behaviour, inMethod, type == typeof(GameObject) ? inArgument : inArgument.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType));
				return;
			}
		}
		Console.WriteLine("  no " + inMethod + " there");
	}

	static void Show(GameObject inObject, string inIndent)
	{
		// Objects print one per line, indented two spaces per depth. Only an object's own inactive
		// flag is marked, so a child of an inactive parent shows no mark.
		string line = inIndent + inObject.name + (inObject.activeSelf ? string.Empty : " [inactive]") + " " + inObject.transform.position;
		foreach (Component component in inObject.GetComponents<Component>())
		{
			if (component is UILabel)
			{
				// Newlines become | so a label stays on its object's line.
				line += " \"" + ((UILabel)component).text.Replace("\n", "|") + "\"";
			}
			if (component is UISprite)
			{
				line += " sprite=" + ((UISprite)component).spriteName;
			}
			if (component is SpriteRenderer && ((SpriteRenderer)component).sprite != null)
			{
				line += " sprite=" + ((SpriteRenderer)component).sprite.name;
			}
			Color? color = component is UIWidget ? ((UIWidget)component).color : component is SpriteRenderer ? ((SpriteRenderer)component).color : (Color?)null;
			// Colours are compared by their printed form, so white and any colour that prints the
			// same are left out.
			if (color.HasValue && color.Value.ToString() != Color.white.ToString())
			{
				line += " color=" + color.Value;
			}
			if (component is UISlider)
			{
				line += " value=" + ((UISlider)component).value.ToString(CultureInfo.InvariantCulture);
			}
			if (component is Camera)
			{
				Camera camera = (Camera)component;
				// Up to four decimals, with trailing zeros dropped: 5 prints "5" and 1.23456
				// prints "1.2346".
				line += " size=" + camera.orthographicSize.ToString("0.####", CultureInfo.InvariantCulture);
				// The rect is printed only when it differs from the full viewport.
				if (camera.rect != new Rect(0f, 0f, 1f, 1f))
				{
					line += " rect=" + camera.rect;
				}
			}
			if (component is Light)
			{
				line += " light=" + ((Light)component).color + " intensity=" + ((Light)component).intensity.ToString("0.###", CultureInfo.InvariantCulture);
			}
		}
		Console.WriteLine(line);
		for (int i = 0; i < inObject.transform.childCount; i++)
		{
			Show(inObject.transform.GetChild(i).gameObject, inIndent + "  ");
		}
	}
}
