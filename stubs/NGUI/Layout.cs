// Stand-in for NGUI's layout (UIGrid, UIScrollView, SpringPanel, UIWrapContent): positions only, no drawing or dragging.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow) Reposition();
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	// Children in a row (or column) by cell size, a new line every maxPerLine.
	public void Reposition()
	{
		repositionNow = false;
		int x = 0;
		int y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onStoppedMoving;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void ResetPosition()
	{
	}

	public void UpdateScrollbars()
	{
	}
}

// Moves its object to target on the next frame (at once, not springing), shifting the panel's clip offset back as NGUI does, then disables itself.
public class SpringPanel : MonoBehaviour
{
	[SerializeField] Vector3 mTarget = new Vector3(0f, 0f, 0f);
	[SerializeField] bool mTargetSet;

	public Vector3 target { get { return mTarget; } set { mTarget = value; mTargetSet = true; } }

	void Update()
	{
		if (mTargetSet)
		{
			Vector3 before = transform.localPosition;
			transform.localPosition = mTarget;
			UIPanel p = GetComponent<UIPanel>();
			Vector2 clip = p.clipOffset;
			p.clipOffset = new Vector2(clip.x - (mTarget.x - before.x), clip.y - (mTarget.y - before.y));
		}
		enabled = false;
	}
}

public class UIWrapContent : MonoBehaviour
{
}
