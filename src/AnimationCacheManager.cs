/*
 * A lazily created singleton that loads each animator controller from Resources by name only once
 * and serves later requests from a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationCacheManager : MonoBehaviour {
	private static AnimationCacheManager instance;

	private Dictionary<string, RuntimeAnimatorController> mAnimationControllers = new Dictionary<string, RuntimeAnimatorController>();
	
	public static AnimationCacheManager GetInstance()
	{
		if (!instance) {
			instance = FindObjectOfType(typeof(AnimationCacheManager)) as AnimationCacheManager;
			if (!instance) {
				instance = new GameObject ("AnimationCacheManager").AddComponent<AnimationCacheManager>();
				// Survives scene loads, so the cache is kept.
				DontDestroyOnLoad(instance.gameObject);
			}
		}
		return instance;
	}

	public RuntimeAnimatorController GetAnimationController(string animationControllerName)
	{
		if(!mAnimationControllers.ContainsKey(animationControllerName))
		{
			// Resources.Load returns null for a missing name, and that null is cached too, so the
			// load is not retried.
			mAnimationControllers[animationControllerName] = Resources.Load(animationControllerName) as RuntimeAnimatorController;
		}
		return mAnimationControllers[animationControllerName];
	}
}
