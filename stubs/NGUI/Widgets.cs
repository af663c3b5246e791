// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UILabel, UITexture, UIPanel, UICamera, UIButton, ...): they keep their state and draw nothing.
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// The nearest UIRect above this one (NGUI looks from the parent up).
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return transform.parent != null ? transform.parent.GetComponent<UIWidget>() : null;
		}
	}
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	/// <summary>
	/// Width and height keep any value here, zero or negative too; NGUI raises a value below the
	/// widget's minimum size up to that minimum.
	/// </summary>
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	// As NGUI: the scale goes back to (+-1, +-1, 1).
	public virtual void MakePixelPerfect()
	{
		Vector3 s = transform.localScale;
		// Only the scale is reset here; NGUI also rounds the local position to whole units.
		transform.localScale = new Vector3(s.x < 0f ? -1f : 1f, s.y < 0f ? -1f : 1f, 1f);
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
}

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected string mPrefix = "";

	public string namePrefix { get { return mPrefix; } set { mPrefix = value ?? ""; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector2 mClipOffset = new Vector2(0f, 0f);

	public override float alpha { get { return mAlpha; } set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}

public class UICamera : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
}
