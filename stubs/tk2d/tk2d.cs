// Stand-in for 2D Toolkit (tk2d sprites, text mesh, sprite animator): they keep their state and draw nothing; a clip "plays" for ClipLength seconds.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] protected string _spriteName = "";
	[SerializeField] protected Color _color = new Color(1f, 1f, 1f, 1f);
	[SerializeField] protected Vector3 _scale = new Vector3(1f, 1f, 1f);

	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	public bool FlipX
	{
		get { return _scale.x < 0f; }
		set { _scale.x = (_scale.x < 0f ? -_scale.x : _scale.x) * (value ? -1f : 1f); }
	}

	// Every name is taken as found in the collection.
	public bool SetSprite(string spriteName)
	{
		_spriteName = spriteName ?? "";
		return true;
	}

	/// <summary>
	/// Each read builds a new definition that carries only the name, unlike 2D Toolkit, which
	/// returns the collection's shared definition for the current sprite id.
	/// </summary>
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = _spriteName }; } }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] Rect _clipRect = new Rect(0f, 0f, 1f, 1f);

	public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; } }
}

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";

	public string text { get { return _text; } set { _text = value ?? ""; } }
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public const float ClipLength = 1f;

	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	tk2dSpriteAnimationClip m_clip;
	bool m_playing;
	float m_time;

	public bool Playing { get { return m_playing; } }
	public tk2dSpriteAnimationClip CurrentClip { get { return m_clip; } }

	public void Play(string name)
	{
		m_clip = new tk2dSpriteAnimationClip { name = name };
		m_playing = true;
		m_time = 0f;
	}

	public void Stop()
	{
		m_playing = false;
	}

	void Update()
	{
		if (!m_playing) return;
		m_time += Time.deltaTime;
		if (m_time < ClipLength) return;
		m_playing = false;
		if (AnimationCompleted != null) AnimationCompleted(this, m_clip);
	}
}
