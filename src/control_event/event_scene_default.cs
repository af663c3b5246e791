/*
 * Runs a timed placeholder event. It disables the lobby NPC_Talk_Camera if present and plays
 * m_sound_effect once when one is assigned. After end_time seconds, it re-enables the camera and
 * destroys itself.
 */
using UnityEngine;

public class event_scene_default : MonoBehaviour 
{
	public AudioClip m_sound_effect;
	
	private float now_time = 0f;
	public float end_time = 3f;
	private bool check_end = false;
	
	
	private UICamera m_npc_uicamera = null;
	
	
	
	private void Start()
	{
		// lobby
		if(GameObject.Find("NPC_Talk_Camera"))
		{
			m_npc_uicamera = GameObject.Find("NPC_Talk_Camera").GetComponent<UICamera>();
			m_npc_uicamera.enabled = false;
		}
		
		

		// sound
		if( m_sound_effect != null )
			PlaySE_ID();
	}
	
	private void Update()
	{
		now_time += Time.deltaTime;
		
		if( check_end == false && now_time >= end_time )
		{
			EndScene();
			
			check_end = true;
		}
	}



	private void EndScene()
	{
		// lobby
		if( m_npc_uicamera )
			m_npc_uicamera.enabled = true;
		
		Destroy(this.gameObject);
	}
	
	private void PlaySE_ID()
	{
		// Plays the clip without looping, then applies the user's effect volume to that playback
		// ID.
		int sndPlayID = SoundManager.GetSingleton().PlayClip(m_sound_effect, false);
		SoundManager.GetSingleton().SetVolume(sndPlayID, Memory.Instance.VolumeSE);
	}

}
