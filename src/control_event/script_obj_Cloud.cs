using UnityEngine;

// A cloud of the event scenes: once the wind takes it, it drifts to the left.
public class script_obj_Cloud : MonoBehaviour
{
	/// <summary>
	/// Stays 0 until RideupWind is called, so the cloud does not move before then.
	/// </summary>
	private float m_speed = 0f;

	public void RideupWind(int a_min_speed, int a_max_speed)
	{
		// The int overload never returns the max, so the speed is a_min_speed..a_max_speed-1.
		m_speed = Random.Range(a_min_speed, a_max_speed);
	}

	public void RideupWind()
	{
		RideupWind(20, 50);
	}

	void Update()
	{
		transform.localPosition += new Vector3(-m_speed * Time.deltaTime, 0, 0);
	}
}
