/*
 * Dresses and animates the player's field sprite from the avatar and equipment ids stored in
 * Memory. Start applies the look once. Other code can then swap in the death head, mirror every
 * part to change facing, or start and stop a walking bob on the move_state object.
 */
using UnityEngine;

public class script_player_avata : MonoBehaviour
{
	public GameObject m_obj_move_state;
	public tk2dSprite m_obj_head;
	public tk2dSprite m_obj_weapon_main;
	public tk2dSprite m_obj_weapon_sub;
	public tk2dSprite m_obj_equip_body;
	public tk2dSprite m_obj_equip_head;
	
	private bool m_direction_right;
	
	private void Start()
	{
		ShowAvataImage();
	}
	
	public void ShowAvataImage()
	{
		m_obj_head.SetSprite( string.Format( "head_{0}", Memory.Instance.User_Avata ) );
		// An id of "100" or "0" marks an empty slot. Weapons and head gear are hidden, while the
		// body falls back to cloth_body_100.
		if( Memory.Instance.User_Equip_Main == "100" || Memory.Instance.User_Equip_Main == "0" )
		{
			m_obj_weapon_main.gameObject.SetActive( false );
		}
		else
		{
			m_obj_weapon_main.gameObject.SetActive( true );
			m_obj_weapon_main.SetSprite( MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Main ) );
		}
		
		if( Memory.Instance.User_Equip_Sub == "100" || Memory.Instance.User_Equip_Sub == "0" )
		{
			m_obj_weapon_sub.gameObject.SetActive( false );
		}
		else
		{
			m_obj_weapon_sub.gameObject.SetActive( true );
			m_obj_weapon_sub.SetSprite( MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Sub ) );
		}
		
		if( Memory.Instance.User_Equip_Body == "100" || Memory.Instance.User_Equip_Body == "0" )
		{
			m_obj_equip_body.SetSprite( "cloth_body_100" );
		}
		else
		{
			m_obj_equip_body.SetSprite( MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Body ) );
		}
		
		if( Memory.Instance.User_Equip_Head == "100" || Memory.Instance.User_Equip_Head == "0" )
		{
			m_obj_equip_head.gameObject.SetActive( false );
		}
		else
		{
			m_obj_equip_head.gameObject.SetActive( true );
			m_obj_equip_head.SetSprite( MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Head ) );
		}
	}
	
	public void DieAvataSprite()
	{
		// Only the head stays visible, swapped to the die_ sprite of the same avatar.
		// ShowAvataImage reactivates weapons and head gear, but not the body object.
		m_obj_head.SetSprite( string.Format( "die_{0}", Memory.Instance.User_Avata ) );
		m_obj_weapon_main.gameObject.SetActive( false );
		m_obj_weapon_sub.gameObject.SetActive( false );
		m_obj_equip_body.gameObject.SetActive( false );
		m_obj_equip_head.gameObject.SetActive( false );
	}
	
	public void PlayerDirection( bool a_dir_right = false )
	{
		m_direction_right = a_dir_right;
		
		// All five parts share one flag, so true mirrors the whole figure and false restores the
		// default facing.
		m_obj_head.FlipX = m_direction_right;
		m_obj_weapon_main.FlipX = m_direction_right;
		m_obj_weapon_sub.FlipX = m_direction_right;
		m_obj_equip_body.FlipX = m_direction_right;
		m_obj_equip_head.FlipX = m_direction_right;
	}
	
	public void PlayerMove( bool a_move = false )
	{
		if( a_move )
		{
			// Loops a 4-unit vertical bob every 0.1 s until PlayerMove(false) is called.
			iTween.MoveBy( m_obj_move_state, iTween.Hash( "y", 4, "easeType", "linear", "time", 0.1f, "looptype", "pingPong" ) );
		}
		else
		{
			// The looping tween is removed first to stop the bob. The sprite is then eased back to
			// local y 0 so it does not freeze mid-bounce.
			if( m_obj_move_state.GetComponent<iTween>() != null )
			{
				Destroy( m_obj_move_state.GetComponent<iTween>() );
			}
			iTween.MoveTo( m_obj_move_state, iTween.Hash( "y", 0, "easeType", "linear", "time", 0.1f ,"islocal", true ) );
		}
	}
}
