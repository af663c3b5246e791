/*
 * Shows a short timed cutscene with no text. Clouds drift and the airplane bobs; after end_time
 * seconds (3 by default), Update calls OnComplete_EndAirplane. That method re-enables the lobby
 * NPC_Talk_Camera found in Start, if any, and destroys the object.
 */
using UnityEngine;

public class event_scene_2 : MonoBehaviour 
{	
	public GameObject m_obj_airplane;
	
	private float now_time = 0f;
	public float end_time = 3f;
	private bool check_end = false;


	private UICamera m_npc_uicamera = null;

	public script_obj_Cloud[] m_obj_Clouds_Front;
	public script_obj_Cloud[] m_obj_Clouds_Back;
	
	private void Start()
	{
		DeployClouds();
		
		// lobby
		if(GameObject.Find("NPC_Talk_Camera"))
		{
			m_npc_uicamera = GameObject.Find("NPC_Talk_Camera").GetComponent<UICamera>();
			m_npc_uicamera.enabled = false;
		}


		// idle
		iTween.MoveBy(m_obj_airplane, iTween.Hash("y", 5, "islocal", true, "time", 0.5, "easetype", "linear", "looptype", "pingPong") );
	}
	
	private void Update()
	{
		now_time += Time.deltaTime;
		
		// check_end keeps the ending from firing again on later frames before Destroy takes
		// effect.
		if( check_end == false && now_time >= end_time )
		{
			OnComplete_EndAirplane();
			
			check_end = true;
		}
	}
	
	private void DeployClouds()
    {
        for (int i = 0; i < m_obj_Clouds_Front.Length; i++)
        {
            m_obj_Clouds_Front[i].RideupWind(100, 200);
        }

        for (int i = 0; i < m_obj_Clouds_Back.Length; i++)
        {
            m_obj_Clouds_Back[i].RideupWind();
        }
    }


	private void OnComplete_EndAirplane()
	{
		if( m_npc_uicamera )
			m_npc_uicamera.enabled = true;
		
		Destroy(this.gameObject);
	}
}
