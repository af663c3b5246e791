// Stand-in for Unity's built-in components (renderers, colliders, camera, audio, animation): plain state holders.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Checks only enabled and an active object; Unity's isVisible means some camera renders
		/// it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// Both getters return one Material made on first read; Unity's material gives the renderer
		/// its own copy.
		/// </summary>
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
		public Material sharedMaterial { get { return material; } set { m_material = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}
	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Any camera here; Unity wants the MainCamera tag.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 1f;
		public Color backgroundColor { get; set; } = Color.black;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetInteger(string name, int value) { }
		public void SetFloat(string name, float value) { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}
}
