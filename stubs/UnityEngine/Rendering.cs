// Plain stand-ins for renderers, sprites, lights, materials, animators, audio sources and fonts:
// they keep what the game sets on them and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// The sprite's size times the object's scale, at the object's position.
		public override Bounds bounds
		{
			get
			{
				Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
			}
		}
	}

	public class LineRenderer : Renderer
	{
	}

	// A blank placeholder with a size in world units.
	public class Sprite : Object
	{
		public Bounds bounds;

		public Sprite(string inName, float inWidth, float inHeight)
		{
			name = inName;
			bounds = new Bounds(Vector3.zero, new Vector3(inWidth, inHeight, 0f));
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float spotAngle = 30f;
	}

	public class Material : Object
	{
	}

	public class Font : Object
	{
		public Font(string inName)
		{
			name = inName;
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public string state = string.Empty;
		public bool playback;
		public List<string> triggers = new List<string>();

		public void Play(string inState) { state = inState; }
		public void SetTrigger(string inName) { triggers.Add(inName); }
		public void ResetTrigger(string inName) { triggers.Remove(inName); }
		public void StartPlayback() { playback = true; }
		public void StopPlayback() { playback = false; }

		// A set trigger moves to the state of its name.
		public void Update(float inDeltaTime)
		{
			if (triggers.Count > 0)
			{
				state = triggers[triggers.Count - 1];
				triggers.Clear();
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public void Play() { }
		public void Stop() { }
	}
}
