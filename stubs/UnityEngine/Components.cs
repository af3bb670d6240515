// Stands in for Unity's built-in components and assets: Camera, Renderer, Material, colliders, ParticleSystem,
// Canvas, AudioSource, AudioClip, Sprite, Font.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float? aspectValue;
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get { return aspectValue ?? (float)Screen.width / Screen.height; } set { aspectValue = value; } }

		// The first live camera.
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.objects)
					foreach (var c in go.components) if (c is Camera cam && cam.live) return cam;
				return null;
			}
		}

		// Orthographic mapping: the screen's centre is the camera's position, its height 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 o = transform.position;
			float h = 2 * orthographicSize, w = h * aspect;
			return new Vector3(o.x + (p.x / Screen.width - 0.5f) * w, o.y + (p.y / Screen.height - 0.5f) * h, o.z + p.z);
		}
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Material() { name = "Default-Material"; }
		public Material(Material source) { name = source.name; foreach (var p in source.colors) colors[p.Key] = p.Value; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		Material shared, own;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; own = null; } }
		// Like Unity, the first read of material gives this renderer its own copy of the shared one.
		public Material material
		{
			get { if (own == null) { own = shared != null ? new Material(shared) : new Material(); shared = own; } return own; }
			set { shared = own = value; }
		}
		internal void ForgetOwnMaterial() { own = null; }
	}

	public class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public sealed class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public sealed class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public class Collider : Component { }

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class Collider2D : Behaviour { }
	public sealed class BoxCollider2D : Collider2D { }

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
		// Builders make placeholder clips with a name and a length in seconds.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Playing prints "sound: clip" (or "music: clip" for a looping source); isPlaying lasts the clip's length in game time.
	public sealed class AudioSource : Behaviour
	{
		double playingUntil = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return playingUntil > Engine.gameTime; } }

		public void Play()
		{
			if (clip == null) return;
			if (!live) { Engine.LogError("Can not play a disabled audio source"); return; }
			playingUntil = loop ? double.MaxValue : Engine.gameTime + clip.length;
			Announce(loop ? "music: " : "sound: ", clip);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot == null || !live) return;
			playingUntil = Math.Max(playingUntil, Engine.gameTime + oneShot.length);
			Announce("sound: ", oneShot);
		}

		public void Stop() { playingUntil = -1; }

		void Announce(string kind, AudioClip c) { if (volume > 0) Console.WriteLine(kind + c.name); }

		internal override void OnEngineEnable() { if (playOnAwake) Play(); }
	}
}
