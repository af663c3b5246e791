using UnityEngine;
using System;

// The game clock: no time server, so it takes the machine's clock once and then moves with the engine's frame time.
public class ServerTime : MonoBehaviour
{
	private static bool m_clock_taken = false;
	private static DateTime m_clock;
	private static float m_clock_realtime;
	private static float m_play_start = 0f;

	// now, in the device's local time
	public static DateTime m_DateTime
	{
		get
		{
			TakeClock();
			return m_clock.AddSeconds(Time.realtimeSinceStartup - m_clock_realtime);
		}
	}

	// now, in seconds since 1970-01-01 UTC
	public static double TimeStamp
	{
		get
		{
			return (m_DateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}
	}

	// seconds played since the start (or since it was last set)
	public static float PlayTime
	{
		get { return Time.realtimeSinceStartup - m_play_start; }
		set { m_play_start = Time.realtimeSinceStartup - value; }
	}

	// takes the clock on the first connect, then has the top menu catch up its AP
	public void ConnectServerTime()
	{
		TakeClock();
		if (FindObjectOfType<script_obj_Menu_Top>() != null)
		{
			script_obj_Menu_Top.SyncDiviceTIme();
		}
	}

	private static void TakeClock()
	{
		if (m_clock_taken)
			return;
		m_clock_taken = true;
		m_clock = DateTime.Now;
		m_clock_realtime = Time.realtimeSinceStartup;
	}
}
