// Stands in for Unity's built-in components and assets: physics (colliders, Rigidbody, Collision), camera,
// renderers and materials, TextEditor, Animator/Animation, AudioSource/AudioClip, ParticleSystem, yields.
// Nothing is simulated: they record what the game sets and asks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		internal Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
	}

	public class Rigidbody : Component
	{
		/// <summary>Every force added, in order (not simulated).</summary>
		[NonSerialized] public readonly List<Vector3> forces = new List<Vector3>();
		[NonSerialized] bool sleeping;
		Vector3 _velocity;
		public Vector3 velocity { get { return _velocity; } set { _velocity = value; sleeping = false; } }
		public void AddForce(Vector3 force) { forces.Add(force); sleeping = false; }
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
	}

	// Screen = world minus the camera's position (z = depth in front of it); ScreenToWorldPoint is the inverse.
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public static Camera main
		{
			get
			{
				Camera any = null, first = null;
				foreach (GameObject g in EngineHost.objects)
				{
					if (!g.Live) continue;
					Camera c = g.GetComponent<Camera>();
					if ((object)c == null) continue;
					bool on = c.enabled && g.activeInHierarchy;
					if (on && g.tag == "MainCamera") return c;
					if (on && (object)any == null) any = c;
					if ((object)first == null) first = c;
				}
				return any ?? first;
			}
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return position - transform.position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position + transform.position; }
	}

	public class MeshRenderer : Component
	{
		bool instanced;
		public Material sharedMaterial;
		// The first read gives this renderer its own copy, which then is its shared material too.
		public Material material
		{
			get
			{
				if (!instanced) { sharedMaterial = (object)sharedMaterial == null ? new Material() : new Material(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class Material : Object
	{
		public Material() { }
		internal Material(Material source) { name = source.name; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
	}
	public class Texture : Object
	{
	}
	public class RenderTexture : Texture
	{
	}

	public class GUIContent
	{
		public GUIContent(string text) { }
	}
	public class TextEditor
	{
		public GUIContent content;
		public void OnFocus() { }
		public void Copy() { }
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) { return state == name; }
	}

	// Records parameters (a trigger reads true through GetBool until ResetTrigger) and the last state played.
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] string state;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void Play(string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public void Play() { }
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; placeholders last 1 s.</summary>
		public float length { get; set; } = 1f;
	}

	// Plays on unscaled time, as audio does: a clip that doesn't loop stops playing after clip.length; Play resumes a paused clip.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float end, left;
		public bool isPlaying { get { return playing && !paused && (loop || Time.realTime < end); } }
		public void Play() { if ((object)clip == null) return; end = Time.realTime + (paused ? left : clip.length); playing = true; paused = false; }
		public void Pause() { if (isPlaying) { paused = true; left = end - Time.realTime; } }
		public void Stop() { playing = paused = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public void Play() { }
		public void Stop() { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator root;
		internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
		internal float until;
		internal int frame;
		internal bool done;
	}
}
