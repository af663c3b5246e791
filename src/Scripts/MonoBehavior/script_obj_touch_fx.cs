/*
 * On each left click or touch, unless Memory.Instance.HideTouchFX is set, moves a tk2d animator to
 * the input position with z zeroed and plays "Touch". Whenever nothing is playing, it shrinks the
 * effect to zero scale so it stays invisible.
 */
using UnityEngine;

public class script_obj_touch_fx : MonoBehaviour {
	
	tk2dSpriteAnimator touch_fx = null;
	
	Vector3 reset_Scale = new Vector3(0, 0, 0);
	Vector3 view_Scale = new Vector3(1, 1, 1);
	
	// Use this for initialization
	void Start () {	
		touch_fx = GetComponent<tk2dSpriteAnimator>();
	}	// void Start ()
	
	public void ShowTouchFX(Vector3 a_touch_pos)
	{
		a_touch_pos.z = 0;
		
		this.transform.position = a_touch_pos;
		touch_fx.transform.localScale = view_Scale;
		touch_fx.Play("Touch");
	}
	// Update is called once per frame	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0) && !Memory.Instance.HideTouchFX)
			ShowTouchFX(Input.mousePosition);
		if(!touch_fx.Playing)
		{
			touch_fx.transform.localScale = reset_Scale;
		}
	}	
}
