/*
 * Applies the same equipment rules as the field avatar to NGUI sprites. The head comes from the
 * avatar id, weapons and head gear are hidden for ids "100" or "0", and the body defaults to
 * cloth_body_100.
 */
using UnityEngine;

public class script_player_avata_UI : MonoBehaviour
{
	public UISprite m_obj_head;
	public UISprite m_obj_weapon_main;
	public UISprite m_obj_weapon_sub;
	public UISprite m_obj_equip_body;
	public UISprite m_obj_equip_head;
	
	/// <summary>
	/// The class has no Start, so its owner must call this. Each call re-reads Memory and
	/// re-activates any parts that were hidden before.
	/// </summary>
	public void ShowAvataImage()
	{
		m_obj_head.spriteName = string.Format( "head_{0}", Memory.Instance.User_Avata );
		if( Memory.Instance.User_Equip_Main == "100" || Memory.Instance.User_Equip_Main == "0" )
		{
			m_obj_weapon_main.gameObject.SetActive( false );
		}
		else
		{
			m_obj_weapon_main.gameObject.SetActive( true );
			m_obj_weapon_main.spriteName = MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Main );
		}
		
		if( Memory.Instance.User_Equip_Sub == "100" || Memory.Instance.User_Equip_Sub == "0" )
		{
			m_obj_weapon_sub.gameObject.SetActive( false );
		}
		else
		{
			m_obj_weapon_sub.gameObject.SetActive( true );
			m_obj_weapon_sub.spriteName = MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Sub );
		}
		
		if( Memory.Instance.User_Equip_Body == "100" || Memory.Instance.User_Equip_Body == "0" )
		{
			m_obj_equip_body.spriteName = "cloth_body_100";
		}
		else
		{
			m_obj_equip_body.spriteName = MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Body );
		}
		
		if( Memory.Instance.User_Equip_Head == "100" || Memory.Instance.User_Equip_Head == "0" )
		{
			m_obj_equip_head.gameObject.SetActive( false );
		}
		else
		{
			m_obj_equip_head.gameObject.SetActive( true );
			m_obj_equip_head.spriteName = MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Head );
		}
	}
}
