using UnityEngine;

// The camp's NPC menu (on Panel_CampNpc). Its checks are written with the camp NPC shops.
public class script_obj_NpcMenu : MonoBehaviour
{
	public void CheckPoint1()
	{
	}

	public void CheckPoint4()
	{
	}
}
