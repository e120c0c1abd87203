// Stand-in for the Unity engine's objects and components: only the members the game's scripts call.
// The frame that drives them is in Host.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}

	public class AnimationClip : Object { }

	public class AudioClip : Object { }

	public class Material
	{
		public Color color = Color.white;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Host.Run(routine);
	}

	public class Transform : Component
	{
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; } = new(1f, 1f, 1f);
		/// <summary>
		/// Parents are ignored here: position is always localPosition, unlike Unity, which composes
		/// the parents' transforms.
		/// </summary>
		public Vector3 position => localPosition;
	}

	public class Renderer : Component
	{
		public Material material { get; } = new();
	}

	public class Camera : Component
	{
		public Color backgroundColor;
		public Rect rect = new(0f, 0f, 1f, 1f);
		public float orthographicSize = 5f;

		/// <summary>
		/// This ignores tags and enabled state, unlike Unity, which returns the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => Host.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>Orthographic: the view is 2 * orthographicSize high, the screen's y grows upward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			float pixels = Screen.height / (2f * orthographicSize);
			Vector3 eye = transform.position;
			return new Vector3((point.x - eye.x) * pixels + Screen.width / 2f,
				(point.y - eye.y) * pixels + Screen.height / 2f, point.z - eye.z);
		}
	}

	public class AnimationState
	{
		public WrapMode wrapMode;
	}

	/// <summary>No blending: Play and CrossFadeQueued make a known state the one that plays.</summary>
	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new();

		/// <summary>The state that plays now, for the example's show.</summary>
		public string playing { get; private set; }

		public AnimationState this[string name] => states.GetValueOrDefault(name);

		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState();

		public bool Play(string animation)
		{
			if (!states.ContainsKey(animation)) return false;
			playing = animation;
			return true;
		}

		/// <summary>
		/// The fade length and queue mode are ignored, and the state plays at once. Unity queues it
		/// after the others and returns the queued state.
		/// </summary>
		public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue) => Play(animation);

		public bool IsPlaying(string name) => playing == name;
	}

	public class AudioSource : Component
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Host.Print("music: play");
		}

		public void Stop()
		{
			isPlaying = false;
			Host.Print("music: stop");
		}

		public void PlayOneShot(AudioClip clip) => Host.Print("sound: " + clip?.name);
	}
}
