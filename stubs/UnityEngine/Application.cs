// Stand-ins for Application, Screen, Time, Resources, TextAsset, PlayerPrefs, Debug and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		Japanese,
		Polish,
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage = LanguageOf(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

		static SystemLanguage LanguageOf(string inCode)
		{
			// Only Japanese and Polish cultures are told apart here and every other one gives
			// English, unlike Unity, which reports the device's language from its full list.
			return inCode == "ja" ? SystemLanguage.Japanese : inCode == "pl" ? SystemLanguage.Polish : SystemLanguage.English;
		}

		public static string loadedLevelName
		{
			get { return Engine.mLoadedLevel; }
		}

		public static void LoadLevel(string inName)
		{
			Engine.LoadLevel(inName, false);
		}

		public static void LoadLevelAdditive(string inName)
		{
			Engine.LoadLevel(inName, true);
		}

		public static void OpenURL(string inURL)
		{
			Console.WriteLine("[url] " + inURL);
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed in this stub, unlike Unity, which reports the size of the
		/// actual display or window.
		/// </summary>
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Time
	{
		public static float deltaTime
		{
			// Every frame lasts exactly 1/60 second in this stub, unlike Unity, which gives the
			// measured time of the last frame.
			get { return 1f / 60f; }
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string inText)
		{
			text = inText;
		}

		public string text { get; private set; }

		public override string ToString()
		{
			return text;
		}
	}

	public class AsyncOperation
	{
	}

	public static class Resources
	{
		// Resources/<name>.txt beside the program, else a prefab asset the host registered.
		public static Object Load(string inName)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", inName + ".txt");
			return File.Exists(path) ? new TextAsset(File.ReadAllText(path)) : Engine.GetResource(inName);
		}

		public static Object Load(string inName, Type inType)
		{
			Object asset = Load(inName);
			return inType.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// This does nothing in this stub, unlike Unity, which frees the assets nothing refers to.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	// Kept in PlayerPrefs.txt in the working folder: a line a key, "type<tab>key<tab>value".
	public static class PlayerPrefs
	{
		const string kFileName = "PlayerPrefs.txt";
		static Dictionary<string, object> mValues;

		static Dictionary<string, object> values
		{
			get
			{
				if (mValues == null)
				{
					Reload();
				}
				return mValues;
			}
		}

		internal static void Reload()
		{
			mValues = new Dictionary<string, object>();
			if (!File.Exists(kFileName))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(kFileName))
			{
				string[] fields = line.Split(new char[] { '\t' }, 3);
				string value = Unescape(fields[2]);
				if (fields[0] == "i")
				{
					mValues[fields[1]] = int.Parse(value, CultureInfo.InvariantCulture);
				}
				else if (fields[0] == "f")
				{
					mValues[fields[1]] = float.Parse(value, CultureInfo.InvariantCulture);
				}
				else
				{
					mValues[fields[1]] = value;
				}
			}
		}

		static string Unescape(string inValue)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < inValue.Length; i++)
			{
				result.Append(inValue[i] == '\\' && i + 1 < inValue.Length ? (inValue[++i] == 'n' ? '\n' : inValue[i]) : inValue[i]);
			}
			return result.ToString();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n");
				lines.Add(type + "\t" + pair.Key + "\t" + value);
			}
			File.WriteAllLines(kFileName, lines);
		}

		public static IEnumerable<KeyValuePair<string, object>> all
		{
			get { return values; }
		}

		public static bool HasKey(string inKey) { return values.ContainsKey(inKey); }
		public static void DeleteKey(string inKey) { values.Remove(inKey); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string inKey, int inValue) { values[inKey] = inValue; }
		public static void SetFloat(string inKey, float inValue) { values[inKey] = inValue; }
		public static void SetString(string inKey, string inValue) { values[inKey] = inValue; }
		public static int GetInt(string inKey) { return Get(inKey, 0); }
		public static float GetFloat(string inKey) { return Get(inKey, 0f); }
		public static string GetString(string inKey) { return Get(inKey, string.Empty); }

		static T Get<T>(string inKey, T inDefault)
		{
			object value;
			return values.TryGetValue(inKey, out value) && value is T ? (T)value : inDefault;
		}
	}

	public static class Debug
	{
		public static void Log(object inMessage)
		{
			Console.WriteLine("[log] " + inMessage);
		}

		public static void LogError(object inMessage)
		{
			Console.WriteLine("[log error] " + inMessage);
		}
	}

	public class WWW
	{
		public static string EscapeURL(string inText)
		{
			return WebUtility.UrlEncode(inText);
		}
	}
}
