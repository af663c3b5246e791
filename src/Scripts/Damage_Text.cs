/*
 * Fades this object's alpha to zero while moving it to y 1.0 over one second, then removes only
 * this component and leaves the object in place.
 */
using UnityEngine;

public class Damage_Text : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.ColorTo(gameObject, iTween.Hash("a", 0.0f, "time", 1.0f, "easeType", "linear"));
		iTween.MoveTo(gameObject, iTween.Hash("y", 1.0f,  "time", 1.0f, "easeType", "linear", 
			"oncompletetarget", gameObject, 
			"oncomplete", "Destroy_script"));
	}
	
	void Destroy_script () {
		Destroy (GetComponent<Damage_Text>());
	}
	
}
