/*
 * Holds the mail window's scroll view references and, on Start, puts the window under UI Root at
 * zero position and unit scale.
 */
using UnityEngine;

public class script_obj_Mail : MonoBehaviour {

	public UIScrollView m_obj_ScrollView;
	public UIWrapContent m_obj_WrapContent;

	// Use this for initialization
	void Start () {
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2 (0, 0);
		transform.localScale = new Vector3 (1, 1, 1);
	}
}
