/*
 * Moves the player rightward through a field stage and decides how the stage ends. After
 * PlayerGoForward, Update walks the player every frame and checks for death first. Once every
 * monster battle is counted, it asks the scene for a boss and item boxes before scheduling the
 * clear result. Both endings wait on iTween timers and then report to the scene's Field_Result: 1
 * for clear, 0 for death.
 */
using UnityEngine;

public class script_player_field : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the most recently started instance.
	/// </summary>
	public static script_player_field instance;
	
	public GameObject m_obj_player_info;
	public tk2dTextMesh m_lbl_player_name;
	public tk2dTextMesh m_lbl_player_hp;
	public tk2dClippedSprite m_obj_player_hp;
	public int m_stage_monster_count;
	public int m_stage_battle_count;
	public PlayMakerFSM m_lbl_player_dmg;
	
	private bool m_action_foward;
	
	private bool m_filed_clear;
	private bool m_player_die;
	
	private script_scene_field _scene_field;
	
	private void Start()
	{
		instance = this;
		
		m_lbl_player_name.text = Memory.Instance.User_Name;
		_scene_field = GameObject.Find( "Scene_Field" ).GetComponent<script_scene_field>();
		
		m_obj_player_info.SetActive( false );
	}
	
	public void OnPlayerInfo( bool a_set )
	{
		m_obj_player_info.SetActive( a_set );
		
		if( a_set ) UpdateHP();
	}
	
	private void UpdateHP()
	{
		m_lbl_player_hp.text = string.Format( "{0}/{1}", Memory.Instance.User_Hp, Memory.Instance.User_Mhp );
		// The float casts give a fractional width: 30 of 120 HP clips the bar to 0.25.
		m_obj_player_hp.ClipRect = new Rect( 0f, 0f, ( float )Memory.Instance.User_Hp / ( float )Memory.Instance.User_Mhp, 1f );
	}
	
	public void ViewDMGValue( string a_value )
	{
		UpdateHP();
		_scene_field.ShowPlayerDMG( a_value );
	}
	
	public void PlayerGoForward()
	{
		m_action_foward = true;
	}
	
	private void Update()
	{
		if( m_action_foward )
		{
			transform.Translate( new Vector3( Memory.Instance.Field_Player_speed * Time.deltaTime, 0f, 0f ) );
			
			// Death is checked before stage clear, and m_player_die makes it run only once.
			if( Memory.Instance.User_Hp <= 0 && ( m_player_die == false ) )
			{
				PlayerDie();
				m_action_foward = false;
				m_player_die = true;
				return;
			}
			
			// Each Create call that returns true ends this frame's check, so the next frame tries
			// again. The clear sequence starts once, and only when the boss and both item boxes
			// return false.
			if( m_stage_battle_count >= m_stage_monster_count && m_filed_clear == false && m_player_die == false )
			{
				if( _scene_field.CreateBoss() ) return;
				
				if( _scene_field.CreateItemBox( 1 ) ) return;
				if( _scene_field.CreateItemBox( 2 ) ) return;

				FieldBattleEnd();
				m_filed_clear = true;
			}
		}
	}
	
	private void FieldBattleEnd()
	{
		// The player walks on for 2 more seconds, then StopOnFieldEnd halts and waits another 2 s
		// before the clear result. The empty update callbacks only pace these timers.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1, "to", 0, "time", 2, "onupdatetarget", gameObject, "onupdate", "TempFieldEnd", "oncompletetarget", gameObject, "oncomplete", "StopOnFieldEnd" ) );
	}
	
	private void TempFieldEnd( float a_value )
	{
		
	}
	
	private void StopOnFieldEnd()
	{
		m_action_foward = false;
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1, "to", 0, "time", 2, "onupdatetarget", gameObject, "onupdate", "Temp_Complete", "oncompletetarget", gameObject, "oncomplete", "ShowFieldResult_Complete" ) );
	}
	
	private void Temp_Complete( float arg_Result )
	{
		
	}
	
	private void ShowFieldResult_Complete()
	{
		_scene_field.Field_Result( 1 );
	}
	
	private void PlayerDie()
	{
		// Disables collisions and tells every monster and the boss about the death, then reports
		// the loss after 2 s.
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<script_player_avata>().DieAvataSprite();
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1, "to", 0, "time", 2, "onupdatetarget", gameObject, "onupdate", "Temp_Die", "oncompletetarget", gameObject, "oncomplete", "ShowFieldResult_Die" ) );
		foreach( script_obj_monster monster in FindObjectsOfType<script_obj_monster>() )
		{
			monster.PlayerDie();
		}
		
		script_obj_boss boss = FindObjectOfType<script_obj_boss>();
		if( boss != null ) boss.PlayerDie();
	}
	
	private void Temp_Die( float arg_Result )
	{
		
	}
	
	private void ShowFieldResult_Die()
	{
		_scene_field.Field_Result( 0 );
	}
	
	public float Get_PositionX()
	{
		// Returns a point 70 units ahead of the player's origin.
		float add_position = 70f;
		return transform.position.x + add_position;
	}
}
