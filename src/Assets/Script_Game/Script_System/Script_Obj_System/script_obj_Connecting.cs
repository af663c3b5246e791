/*
 * Shows a connecting overlay under the UI root and waits on it. If more than 20 seconds pass, it
 * loads Scene_Update, clears SVConnecting and stops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class script_obj_Connecting : MonoBehaviour {
	private float m_time = 0.0f;
	private bool m_run = true;

	// Use this for initialization
	void Start () {
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);

		m_time = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_run)
		{
			if(m_time > 20)
			{
				SceneManager.LoadSceneAsync("Scene_Update");
				Memory.Instance.SVConnecting = false;
				// Clearing m_run stops the timer, so the scene load starts only once.
				m_run = false;
			}
			m_time += Time.deltaTime;
		}
	}
}
