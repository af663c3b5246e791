// Stand-in for the rewarded-video playback the ad wrappers share: a video "plays" for VideoSeconds, counts as watched, and the window that asked gets Complete_VideoAD(false).
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

public static class AdVideo
{
	public static float VideoSeconds = 1f;
	public static int Watched;	// videos watched to the end

	// Starts the video for the game script that called the ad wrapper; false when no window asked.
	public static bool Play(string network, bool closeBlock)
	{
		MonoBehaviour window = null;
		foreach (StackFrame frame in new StackTrace().GetFrames())
		{
			Type type = frame.GetMethod() == null ? null : frame.GetMethod().DeclaringType;
			if (window == null && type != null && type.Assembly != typeof(AdVideo).Assembly && typeof(MonoBehaviour).IsAssignableFrom(type))
				window = UnityEngine.Object.FindObjectOfType(type) as MonoBehaviour;
		}
		UnityEngine.Debug.Log(network + ": rewarded video for " + (window == null ? "nobody" : window.name));
		if (window == null)
			return false;
		window.StartCoroutine(Finish(window, network, closeBlock));
		return true;
	}

	static IEnumerator Finish(MonoBehaviour window, string network, bool closeBlock)
	{
		yield return new WaitForSeconds(VideoSeconds);
		Watched++;
		UnityEngine.Debug.Log(network + ": rewarded video watched to the end");
		if (closeBlock)
			window.SendMessage("ShowBlock", false, SendMessageOptions.DontRequireReceiver);
		window.SendMessage("Complete_VideoAD", false, SendMessageOptions.DontRequireReceiver);
	}
}
