/*
 * Holds a scroll view, wrap content and two labels, with no behaviour of its own.
 */
using UnityEngine;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class script_obj_Collection : MonoBehaviour {
	public UIScrollView m_obj_ScrollView;
	public UIWrapContent m_obj_WrapContent;
	public UILabel m_lbl_Count;
	public UILabel m_lbl_Point;
}
