/*
 * Shows a floating damage number on its UILabel. ShowPlayerDMG and ShowMonsterDMG place the label
 * at a fixed start point, set the text and float it upward over one second. OnComplete_DMG then
 * clears the text.
 */
using UnityEngine;

public class script_fx_dmg : MonoBehaviour 
{
	private UILabel m_lbl;



	private void Start()
	{
		// The label is cached here, so neither Show method may run before this object's Start.
		m_lbl = this.GetComponent<UILabel>();
	}

	

	// player
	public void ShowPlayerDMG(string a_dmg)
	{
		this.transform.localPosition = new Vector2(-170, 10);

		m_lbl.text = a_dmg;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("x", -170, "y", 82, "islocal", true, "easeType", "easeOutQuad", "time", 1, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_DMG") );
	}

	private void OnComplete_DMG()
	{
		m_lbl.text = string.Empty;
	}
	
	// monster
	public void ShowMonsterDMG(string a_dmg)
	{
		this.transform.localPosition = new Vector2(-100, -60);

		m_lbl.text = a_dmg;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("x", -50, "y", 20, "islocal", true, "easeType", "easeOutQuad", "time", 1, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_DMG") );
	}

}
