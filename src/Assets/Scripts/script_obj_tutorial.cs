/*
 * Shows a tutorial overlay under the UI root, placing and flipping a focus sprite from per-index
 * tables, then forwards a click to a stored target and destroys itself. ShowTutorail must run
 * first so the target and method are set.
 */
using UnityEngine;

public class script_obj_tutorial : MonoBehaviour {

	public int m_tutorial_number;

	public GameObject m_focus;
	public UISprite m_focus_sprite;
	public bool[] m_set_flip = new bool[] {};
	public Vector2[] m_set_pos = new Vector2[] {};

	private GameObject m_target;
	private string m_method;
	
	public void ShowTutorail(int a_tuto_index, GameObject a_target, string a_method) {
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2 (0, 0);
		transform.localScale = new Vector3 (1, 1, 1);

		m_tutorial_number = a_tuto_index;
		// Both tables are read at the same index, so each needs an entry at a_tuto_index.
		m_focus.transform.localPosition = m_set_pos[m_tutorial_number];
		if (m_set_flip [m_tutorial_number]) {
			m_focus_sprite.flip = UIBasicSprite.Flip.Both;
		} else {
			m_focus_sprite.flip = UIBasicSprite.Flip.Nothing;
		}

		m_target = a_target;
		m_method = a_method;
	}

  	public void OnClick_Touched() {
		if (m_target != null) {
			// With DontRequireReceiver, a target lacking the method is ignored; with no target,
			// the overlay is still destroyed.
			m_target.SendMessage(m_method, SendMessageOptions.DontRequireReceiver);
		}

  		Destroy(this.gameObject);
  	}
}
