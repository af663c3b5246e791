/*
 * Cross-fades a two-layer tiled background. ChangeLayer stores the requested sprite names and, if
 * the layers are visible, fades their alpha out with iTween; SetLayer then swaps both sprites and
 * fades back in from zero. Both layers always share one colour, m_color, whose alpha
 * OnUpdate_Value drives, and CloseFieldBG clears m_update so tween callbacks still running stop
 * changing the layers.
 */
using UnityEngine;

public class script_obj_field_bg : MonoBehaviour {
	#region Value - game object

	public GameObject m_black;
	public tk2dTiledSprite m_layer_0;
	public tk2dTiledSprite m_layer_1;
	#endregion
	
	#region Value - system internal

	/// <summary>
	/// Grey tint shared by both layers; only its alpha changes, between 0 (hidden) and 1 (shown).
	/// </summary>
	Color m_color = new Color(.7f, .7f, .7f, 0f);
	string m_layer_0_name;
	string m_layer_1_name;
	/// <summary>
	/// Gate for OnUpdate_Value; it stays false after CloseFieldBG until the next ChangeLayer.
	/// </summary>
	bool m_update;
	#endregion
	
	#region Cycle of UT

	void Start () {
		m_update = true;
		m_black.SetActive(false);
		m_layer_0.color = new Color(.7f, .7f, .7f, 0f);
		m_layer_1.color = m_layer_0.color;
	}//Start

	#endregion
	
	#region User define Function
	public void ChangeLayer(string a_layer_0, string a_layer_1) {
		m_update = true;
		m_black.SetActive(true);
		m_layer_0_name = a_layer_0;
		m_layer_1_name = a_layer_1;
		
		// When already faded out (alpha 0), the sprites are swapped at once and no fade-out runs.
		if (m_color.a > 0f) {
			iTween.ValueTo(gameObject, iTween.Hash("from", m_color.a, "to", 
				0f, "time", .5f, "easetype", "easeOutQuad", 
				"onupdatetarget", gameObject, "onupdate", "OnUpdate_Value",
				"oncompletetarget", gameObject, "oncomplete", "OnComplete_Off"));
		}
		else {
			SetLayer(m_layer_0_name, m_layer_1_name);
		}
	}
	
	void OnComplete_Off() {
		SetLayer(m_layer_0_name, m_layer_1_name);
	}
	
	void SetLayer(string a_layer_0, string a_layer_1) {
		m_color.a = 0f;
		m_layer_0.SetSprite(a_layer_0);
		m_layer_1.SetSprite(a_layer_1);
		m_layer_0.color = m_color;
		m_layer_1.color = m_color;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 
				1f, "time", .5f, "easetype", "easeOutQuad", 
				"onupdatetarget", gameObject, "onupdate", "OnUpdate_Value"));
	}
	
	void OnUpdate_Value(float a_value) {
		if (m_update) {
			m_color.a = a_value;
			m_layer_0.color = m_color;
			m_layer_1.color = m_color;
		}
	}
	
	public void CloseFieldBG() {
		m_update = false;
		m_black.SetActive(false);
		m_color.a = 0f;
		m_layer_0.color = m_color;
		m_layer_1.color = m_color;
	}//CloseFieldBG
	
	#endregion
}
