// Stand-in for the Unity engine's built-in components and assets (UnityEngine): renderers, materials, textures,
// colliders, audio, animation, particles, cameras, render settings, text assets and the immediate-mode GUI.
// There is no renderer, sound device or physics here: these keep the state the scripts set and read, play audio
// and animation on the frame clock, and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 2, height = 2;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source) { name = source.name; CopyFrom(source); }
		void CopyFrom(Material source)
		{
			foreach (var p in source._textures) _textures[p.Key] = p.Value;
			foreach (var p in source._colors) _colors[p.Key] = p.Value;
		}
		internal override Object CloneAsset() { return new Material(this); }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return _textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetColor(string propertyName, Color c) { _colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return _colors.TryGetValue(propertyName, out c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>
		/// Unlike Unity, whose material getter gives the renderer its own copy of the shared
		/// material, this stub returns the shared material itself, so a change here reaches every
		/// renderer that shares it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		/// <summary>No camera draws here: an enabled renderer of an active object counts as seen.</summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	/// <summary>A sound clip; the placeholder art has no samples and lasts no time.</summary>
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool _playing;
		[NonSerialized] float _time;

		public bool isPlaying { get { return _playing; } }
		void OnEnable() { if (playOnAwake) Play(); }
		public void Play() { _playing = clip != null; _time = 0f; }
		public void Stop() { _playing = false; _time = 0f; }
		/// <summary>Plays a clip over whatever plays; there is no sound device to hear it.</summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }

		internal override void EngineUpdate(float dt)
		{
			if (!_playing || !enabled) return;
			_time += dt * pitch;
			if (clip != null && _time >= clip.length)
			{
				if (loop) _time = clip.length > 0f ? _time % clip.length : 0f;
				else { _playing = false; _time = 0f; }
			}
		}
	}

	public class AudioListener : Behaviour { }

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	/// <summary>An animation clip; the placeholder art lasts no time.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : (enabled ? 0f : 1f); }
			set { time = value * length; }
		}
	}

	/// <summary>Plays clips on the frame clock: the playing state advances by speed and ends, loops or clamps by its
	/// wrap mode; a cross-fade switches at once.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> _states;
		[NonSerialized] readonly Queue<string> _queue = new Queue<string>();

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (_states == null)
				{
					_states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips.Concat(new[] { clip }))
						if (c != null && !_states.ContainsKey(c.name)) _states[c.name] = NewState(c, c.name);
				}
				return _states;
			}
		}

		AnimationState NewState(AnimationClip c, string n) { return new AnimationState { clip = c, name = n, wrapMode = c.wrapMode == WrapMode.Default ? wrapMode : c.wrapMode }; }

		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public void AddClip(AnimationClip c, string newName)
		{
			clips.Add(c);
			States[newName] = NewState(c, newName);
		}
		public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in States.Values) if (o != s) o.enabled = false;
			_queue.Clear();
			s.enabled = true;
			// Unlike Unity, which does not rewind a state that is already playing, this stub
			// always restarts the named state from time zero.
			s.time = 0f;
			s.weight = 1f;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>Plays the clip once whatever plays now has ended.</summary>
		public AnimationState CrossFadeQueued(string name) { return CrossFadeQueued(name, 0.3f, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) { Play(name); }
			else _queue.Enqueue(name);
			// Unlike Unity, which plays a queued clip through a new duplicate state, this stub
			// queues the name and returns the clip's own state. It also ignores fadeLength.
			return this[name];
		}
		public void Stop() { foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0f; } _queue.Clear(); }

		void Awake() { if (playAutomatically && clip != null) Play(); }

		internal override void EngineUpdate(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in States.Values.ToList())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time < s.length) continue;
				// Unlike Unity, where PingPong plays the clip backwards and forwards, this stub
				// treats PingPong like Loop and wraps time back to the start.
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) s.time = s.length > 0f ? s.time % s.length : 0f;
				else if (s.wrapMode == WrapMode.ClampForever) s.time = s.length;
				else
				{
					s.enabled = false;
					s.time = s.length;
					if (_queue.Count > 0) Play(_queue.Dequeue());
				}
			}
		}
	}

	/// <summary>A particle emitter; nothing is drawn, the emission settings are kept.</summary>
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}
		public static Camera mainCamera { get { return main; } }
		/// <summary>
		/// Unlike Unity, where a camera's aspect follows its own pixel rect and can be set, this
		/// stub always gives screen width over height and has no setter.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>A world point in viewport space: (0,0) bottom left to (1,1) top right, z the distance ahead.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			Vector3 s = transform.lossyScale;
			local = Vector3.Scale(local, s);
			if (orthographic)
				return new Vector3(0.5f + local.x / (2f * orthographicSize * aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * (local.z == 0 ? 1e-5f : local.z);
			return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 local;
			if (orthographic)
				local = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
			else
			{
				float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
				local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			}
			return transform.position + transform.rotation * local;
		}
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(_bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public override string ToString() { return text; }
	}

	/// <summary>Editor drawing aids; nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft }

	public class GUIStyle
	{
		public string name = "";
		public TextAnchor alignment;
		public GUIStyle() { }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { label, button, box, textArea, textField })
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return new GUIStyle { name = styleName };
		}
	}

	/// <summary>The engine's immediate-mode GUI. Nothing is drawn: the texts of a frame's OnGUI pass are kept for the
	/// host (Host.GUITexts), and a button is pressed when the host names it (Host.PressGUIButton).</summary>
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		internal static readonly List<string> drawn = new List<string>();
		internal static string pressed;
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static bool Button(Rect position, string text) { drawn.Add(text); return text == pressed; }
		/// <summary>
		/// Unlike Unity, which returns the text as the user edited it, this stub always returns the
		/// text it was given unchanged.
		/// </summary>
		public static string TextArea(Rect position, string text) { drawn.Add(text); return text; }
		public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text); }
	}
}
