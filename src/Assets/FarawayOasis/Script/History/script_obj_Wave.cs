/*
 * Loops a wave sprite. StartWave resets the sprite to a fixed start point at full opacity and
 * eases it up. When the rise ends, it starts the wave in m_obj_NextWave, slides this one back down
 * and fades it out. When the slide ends, it starts itself again, so waves linked through
 * m_obj_NextWave keep starting one another.
 */
using UnityEngine;

public class script_obj_Wave : MonoBehaviour 
{
	public GameObject m_obj_NextWave;
	
	public void StartWave()
	{
		// 초기화
		transform.localPosition = new Vector3(0f, -212f, -7f);
		gameObject.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
		
		iTween.MoveBy(gameObject, 
			iTween.Hash("y", 78, 
			"easeType", "easeOutExpo", 
			"time", 4, 
			"oncompletetarget", gameObject,
			"oncomplete", "OnComplete_Advance"));
	}
	
	private void OnComplete_Advance()
	{
		// Sets this wave's depth to -6, apart from the -7 that StartWave gives the next wave.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -6f);
		m_obj_NextWave.GetComponent<script_obj_Wave>().StartWave();
		
		iTween.MoveBy(gameObject, 
			iTween.Hash("y", -28, 
			"easeType", "linear", 
			"time", 4, 
			"oncompletetarget", gameObject,
			"oncomplete", "OnComplete_Fallback"));
		
		// The fade lasts 1 second while the slide lasts 4, so the wave is invisible for most of
		// its fall.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, 
			"to", 0, 
			"time", 1, 
			"easetype", "easeInQuad",
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdate_WaveAlpha"));
	}
	
	private void OnComplete_Fallback()
	{
		StartWave();
	}
	
	private void OnUpdate_WaveAlpha(float arg_Result)
	{
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		Color tempcolor = sprite.color;
		
		sprite.color = new Color(tempcolor.r, tempcolor.g, tempcolor.b, arg_Result);
	}
}
