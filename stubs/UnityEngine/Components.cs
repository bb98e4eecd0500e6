// Stand-in for Unity's built-in components and assets (not Unity itself). Physics, rendering,
// animation, audio and particles are not simulated: each keeps what the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Texture : Object { }
	public class Font : Object { }
	public class AudioClip : Object { public float length; }
	public class RuntimeAnimatorController : Object { }
	public class Material : Object { public Color color = Color.white; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material = new Material();
		internal override Component CloneFor(GameObject owner)
		{
			var r = (Renderer)base.CloneFor(owner);
			r.material = new Material { name = material.name, color = material.color };
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public class AnimatorControllerParameter { public string name; public AnimatorControllerParameterType type; }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class Animator : Behaviour
	{
		Dictionary<string, object> values = new Dictionary<string, object>();

		public RuntimeAnimatorController runtimeAnimatorController;
		internal override Component CloneFor(GameObject owner)
		{
			var a = (Animator)base.CloneFor(owner);
			a.values = new Dictionary<string, object>(values);
			return a;
		}
		/// <summary>The parameters set so far, with their types.</summary>
		public AnimatorControllerParameter[] parameters
		{
			// Unity lists the controller's parameters, whether set or not. This lists only the
			// names set through the setters here, and never with the Trigger type.
			get
			{
				var list = new List<AnimatorControllerParameter>();
				foreach (var kv in values)
					list.Add(new AnimatorControllerParameter { name = kv.Key, type = kv.Value is bool ? AnimatorControllerParameterType.Bool : kv.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float });
				return list.ToArray();
			}
		}
		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetInteger(string name, int value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public bool GetBool(string name) { object v; return values.TryGetValue(name, out v) && v is bool && (bool)v; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float spatialBlend;
		public AudioRolloffMode rolloffMode;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true from Play until Stop or Pause, as no clip time passes here, whereas
		/// Unity's turns false once a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>Plays a clip on a temporary source that removes itself after the clip.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip; s.volume = volume; s.Play();
			Destroy(go, clip == null ? 0f : clip.length);
		}
	}

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem owner;
			public Color startColor { get { return owner.startColor; } set { owner.startColor = value; } }
			public bool loop { get { return owner.loop; } set { owner.loop = value; } }
		}
		public Color startColor = Color.white;
		public bool loop = true;
		public bool enableEmission = true;
		public float emissionRate = 10f, startRotation;
		public bool isPlaying { get; private set; }
		public MainModule main { get { return new MainModule { owner = this }; } }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
	}


	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f, mass = 1f;
		public bool isKinematic;
		/// <summary>
		/// The whole force divided by mass goes into velocity at once, as in Unity's Impulse mode.
		/// Unity's default Force mode also scales it by the physics step, and nothing in this stub
		/// moves the body by its velocity.
		/// </summary>
		public void AddForce(Vector2 force) { velocity += force / mass; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1f;
		public void AddForce(Vector3 force) { velocity += force / mass; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>The first camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		// An orthographic view centred on the camera: the screen's height spans 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			// The z given comes back unchanged, whereas Unity takes it as a distance in front of
			// the camera.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
