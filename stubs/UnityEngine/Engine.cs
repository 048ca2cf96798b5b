// Stand-in for the Unity engine's player loop: the live objects, the messages in the engine's
// order, level loads, prefab assets, Instantiate and Destroy. The host drives it through the
// public members of this class, which are not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		class Pending
		{
			public Object mTarget;
			public string mName;
			public double mTime;
		}

		internal static List<GameObject> mObjects = new List<GameObject>();
		static List<GameObject> mBuildList = new List<GameObject>();
		static int mBuildDepth;
		static int mAssetDepth;
		static Dictionary<string, Action> mLevels = new Dictionary<string, Action>();
		static Dictionary<string, Object> mResources = new Dictionary<string, Object>();
		static List<string> mLevelLoads = new List<string>();
		static List<Pending> mInvokes = new List<Pending>();
		static List<Pending> mDestroys = new List<Pending>();
		static Dictionary<string, MethodInfo> mMethods = new Dictionary<string, MethodInfo>();
		static readonly object kSkip = new object();
		internal static double mTime;
		internal static string mLoadedLevel = string.Empty;

		public static bool quit;
		public static int errors;

		public static void RegisterLevel(string inName, Action inBuilder)
		{
			mLevels[inName] = inBuilder;
		}

		public static void RegisterResource(string inName, Object inAsset)
		{
			mResources[inName] = inAsset;
		}

		internal static Object GetResource(string inName)
		{
			Object asset;
			mResources.TryGetValue(inName, out asset);
			return asset;
		}

		// Objects made inside inBuilder are prefab assets: no messages, not found, kept across loads.
		public static GameObject BuildAsset(Func<GameObject> inBuilder)
		{
			mAssetDepth++;
			try
			{
				return inBuilder();
			}
			finally
			{
				mAssetDepth--;
			}
		}

		public static IEnumerable<GameObject> roots
		{
			get { return mObjects.FindAll(go => go.transform.parent == null); }
		}

		internal static void Register(GameObject inObject)
		{
			if (mAssetDepth > 0)
			{
				inObject.mIsAsset = true;
				return;
			}
			mObjects.Add(inObject);
			if (mBuildDepth > 0)
			{
				mBuildList.Add(inObject);
			}
			else
			{
				inObject.mBuilt = true;
			}
		}

		// Objects made inside inBuilder get their first messages once it has returned.
		static void Build(Action inBuilder)
		{
			List<GameObject> saved = mBuildList;
			mBuildList = new List<GameObject>();
			mBuildDepth++;
			try
			{
				inBuilder();
			}
			finally
			{
				mBuildDepth--;
				List<GameObject> built = mBuildList;
				mBuildList = saved;
				built.ForEach(go => go.mBuilt = true);
				built.FindAll(go => go.transform.parent == null).ForEach(Refresh);
			}
		}

		// Sends Awake, OnEnable and OnDisable as the object and its children become live or not.
		internal static void Refresh(GameObject inObject)
		{
			if (!inObject.mBuilt || inObject.mIsAsset || inObject.mDestroyed)
			{
				return;
			}
			foreach (Component component in inObject.mComponents.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || behaviour.mDestroyed)
				{
					continue;
				}
				if (inObject.activeInHierarchy && !behaviour.mAwoken)
				{
					behaviour.mAwoken = true;
					Call(behaviour, "Awake", null);
				}
				bool bLive = inObject.activeInHierarchy && behaviour.enabled && !behaviour.mDestroyed;
				if (bLive != behaviour.mLive)
				{
					behaviour.mLive = bLive;
					Call(behaviour, bLive ? "OnEnable" : "OnDisable", null);
				}
			}
			foreach (Transform child in inObject.transform.mChildren.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		public static MethodInfo FindMethod(Type inType, string inName)
		{
			string key = inType.FullName + ":" + inName;
			MethodInfo found;
			if (!mMethods.TryGetValue(key, out found))
			{
				for (Type type = inType; found == null && type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
				{
					foreach (MethodInfo method in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (method.Name == inName && method.GetParameters().Length <= 1)
						{
							found = method;
							break;
						}
					}
				}
				mMethods[key] = found;
			}
			return found;
		}

		// Calls a method by name as the engine does; an exception is printed and play goes on.
		public static bool Call(MonoBehaviour inTarget, string inName, object inValue)
		{
			MethodInfo method = FindMethod(inTarget.GetType(), inName);
			if (method == null)
			{
				return false;
			}
			try
			{
				method.Invoke(inTarget, method.GetParameters().Length == 0 ? null : new object[] { inValue });
			}
			catch (TargetInvocationException e)
			{
				errors++;
				Console.WriteLine("[error] " + e.InnerException);
			}
			return true;
		}

		internal static void Send(GameObject inObject, string inName, object inValue)
		{
			foreach (MonoBehaviour behaviour in inObject.GetComponents<MonoBehaviour>())
			{
				Call(behaviour, inName, inValue);
			}
		}

		static List<MonoBehaviour> LiveBehaviours(bool inbStarted)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in mObjects.ToArray())
			{
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
				{
					if (behaviour.mLive && behaviour.mStarted == inbStarted)
					{
						found.Add(behaviour);
					}
				}
			}
			return found;
		}

		static void CallAll(string inName)
		{
			foreach (MonoBehaviour behaviour in LiveBehaviours(true))
			{
				if (behaviour.mLive && !behaviour.mDestroyed)
				{
					Call(behaviour, inName, null);
				}
			}
		}

		// One frame: Start, FixedUpdate, triggers, Update, Invokes, LateUpdate, OnGUI, then the
		// destroys and level loads due at its end.
		public static void Frame()
		{
			for (List<MonoBehaviour> starting = LiveBehaviours(false); starting.Count > 0; starting = LiveBehaviours(false))
			{
				foreach (MonoBehaviour behaviour in starting)
				{
					if (behaviour.mLive && !behaviour.mStarted)
					{
						behaviour.mStarted = true;
						Call(behaviour, "Start", null);
					}
				}
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it as many
			// times as its fixed timestep fits into the time that passed, zero times included.
			CallAll("FixedUpdate");
			Physics2D.CheckTriggers();
			CallAll("Update");
			for (Pending due = Due(mInvokes); due != null; due = Due(mInvokes))
			{
				if (due.mTarget != null)
				{
					Call((MonoBehaviour)due.mTarget, due.mName, null);
				}
			}
			CallAll("LateUpdate");
			// OnGUI runs once per frame here with no event, unlike Unity, which calls it once for
			// each GUI event, so often several times a frame.
			CallAll("OnGUI");
			// The clock that Invoke and delayed Destroy are measured against advances by the fixed
			// 1/60 second per Frame, not by real time as Unity's does.
			mTime += Time.deltaTime;
			for (Pending due = Due(mDestroys); due != null; due = Due(mDestroys))
			{
				DestroyNow(due.mTarget);
			}
			while (mLevelLoads.Count > 0 && !quit)
			{
				string level = mLevelLoads[0];
				mLevelLoads.RemoveAt(0);
				if (level.StartsWith("+"))
				{
					Build(mLevels[level.Substring(1)]);
				}
				else
				{
					mObjects.FindAll(go => go.transform.parent == null && !go.mKeep).ForEach(DestroyNow);
					mLoadedLevel = level;
					Build(mLevels[level]);
				}
			}
		}

		static Pending Due(List<Pending> inList)
		{
			Pending first = null;
			foreach (Pending pending in inList)
			{
				if (pending.mTime <= mTime + 1e-6 && (first == null || pending.mTime < first.mTime))
				{
					first = pending;
				}
			}
			inList.Remove(first);
			return first;
		}

		internal static void AddInvoke(MonoBehaviour inTarget, string inName, float inTime)
		{
			mInvokes.Add(new Pending { mTarget = inTarget, mName = inName, mTime = mTime + inTime });
		}

		internal static void LoadLevel(string inName, bool inbAdditive)
		{
			mLevelLoads.Add((inbAdditive ? "+" : string.Empty) + inName);
		}

		public static void LoadLevelNow(string inName)
		{
			LoadLevel(inName, false);
			Frame();
		}

		internal static void Destroy(Object inObject, float inDelay)
		{
			mDestroys.Add(new Pending { mTarget = inObject, mTime = mTime + inDelay });
		}

		internal static void DestroyNow(Object inObject)
		{
			if (inObject == null)
			{
				return;
			}
			GameObject go = inObject as GameObject;
			if (go == null)
			{
				Component component = (Component)inObject;
				Finish(component as MonoBehaviour);
				component.mDestroyed = true;
				component.gameObject.mComponents.Remove(component);
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject child in tree)
			{
				Array.ForEach(child.GetComponents<MonoBehaviour>(), Finish);
			}
			foreach (GameObject child in tree)
			{
				child.mDestroyed = true;
				child.mComponents.ForEach(c => c.mDestroyed = true);
				mObjects.Remove(child);
			}
			if (go.transform.parent != null)
			{
				go.transform.parent.mChildren.Remove(go.transform);
			}
		}

		static void Finish(MonoBehaviour inBehaviour)
		{
			if (inBehaviour != null && inBehaviour.mLive)
			{
				inBehaviour.mLive = false;
				Call(inBehaviour, "OnDisable", null);
			}
			if (inBehaviour != null && inBehaviour.mAwoken)
			{
				inBehaviour.mAwoken = false;
				Call(inBehaviour, "OnDestroy", null);
			}
		}

		static void Collect(GameObject inObject, List<GameObject> inList)
		{
			inList.Add(inObject);
			foreach (Transform child in inObject.transform.mChildren)
			{
				Collect(child.gameObject, inList);
			}
		}

		// Empties the world for a new start: every object goes, PlayerPrefs are read again.
		public static void Reset()
		{
			while (mObjects.Count > 0)
			{
				DestroyNow(mObjects[0].transform.root.gameObject);
			}
			mInvokes.Clear();
			mDestroys.Clear();
			mLevelLoads.Clear();
			mLoadedLevel = string.Empty;
			quit = false;
			errors = 0;
			Physics2D.mTouching.Clear();
			PlayerPrefs.Reload();
		}

		internal static Object[] FindAll(Type inType)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in mObjects)
			{
				// Here and in Find, objects made inside a Build that is still running are skipped
				// until its builder returns, unlike Unity, which finds a new active object at
				// once.
				if (go.mBuilt && go.activeInHierarchy)
				{
					found.AddRange(go.mComponents.FindAll(c => inType.IsInstanceOfType(c)));
				}
			}
			Array result = Array.CreateInstance(inType, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		internal static GameObject Find(string inPath)
		{
			string[] parts = inPath.Trim('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in mObjects)
			{
				if (go.mBuilt && go.name == parts[0] && (parts.Length == 1 || go.transform.parent == null))
				{
					Transform found = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
			}
			return null;
		}

		// Instantiate: a copy of the tree whose serialized fields point into the copy where they
		// pointed into the original.
		internal static GameObject Clone(GameObject inOriginal)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			Build(() =>
			{
				clone = CloneTree(inOriginal, null, map);
				foreach (KeyValuePair<object, object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, map);
					}
				}
				clone.name = inOriginal.name + "(Clone)";
				clone.transform.localPosition = inOriginal.transform.position;
			});
			return clone;
		}

		static GameObject CloneTree(GameObject inSource, Transform inParent, Dictionary<object, object> inMap)
		{
			GameObject copy = new GameObject(inSource.name);
			copy.mActiveSelf = inSource.mActiveSelf;
			copy.transform.parent = inParent;
			copy.transform.localPosition = inSource.transform.localPosition;
			copy.transform.localScale = inSource.transform.localScale;
			inMap[inSource] = copy;
			inMap[inSource.transform] = copy.transform;
			foreach (Component component in inSource.mComponents)
			{
				if (!(component is Transform))
				{
					Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
					copy.Attach(componentCopy);
					inMap[component] = componentCopy;
				}
			}
			foreach (Transform child in inSource.transform.mChildren)
			{
				CloneTree(child.gameObject, copy.transform, inMap);
			}
			return copy;
		}

		static void CopyFields(object inSource, object inCopy, Dictionary<object, object> inMap)
		{
			for (Type type = inSource.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly)
					{
						object value = CopyValue(field.GetValue(inSource), inMap);
						if (value != kSkip)
						{
							field.SetValue(inCopy, value);
						}
					}
				}
			}
		}

		static object CopyValue(object inValue, Dictionary<object, object> inMap)
		{
			if (inValue == null || inValue is string || inValue.GetType().IsValueType)
			{
				return inValue;
			}
			object mapped;
			if (inValue is Object)
			{
				return inMap.TryGetValue(inValue, out mapped) ? mapped : inValue;
			}
			Type type = inValue.GetType();
			if (inValue is Array)
			{
				Array source = (Array)inValue;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(CopyValue(source.GetValue(i), inMap), i);
				}
				return copy;
			}
			if (inValue is IList && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)inValue)
				{
					copy.Add(CopyValue(item, inMap));
				}
				return copy;
			}
			// Only [Serializable] classes from this assembly are copied deeply; any other object
			// gives kSkip, so the field keeps what the copy's constructor set, unlike Unity, which
			// copies serializable classes from any assembly.
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Engine).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					field.SetValue(copy, CopyValue(field.GetValue(inValue), inMap));
				}
				return copy;
			}
			return kSkip;
		}
	}
}
