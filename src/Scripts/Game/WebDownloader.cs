/*
 * Runs the download on HttpManager's hidden runner object, because this plain class cannot start
 * coroutines itself; afterwards either a_complete gets the texture or a_fail gets the error text.
 */
using UnityEngine;
using System;
using System.Collections;

// Downloads an image as a texture.
public class WebDownloader
{
	public void Load(string a_url, Action<Texture2D> a_complete, Action<string> a_fail)
	{
		HttpManager.Runner().StartCoroutine(cor_Load(a_url, a_complete, a_fail));
	}

	IEnumerator cor_Load(string a_url, Action<Texture2D> a_complete, Action<string> a_fail)
	{
		using WWW www = new WWW(a_url);
		yield return www;

		if (www.error != null)
		{
			a_fail(www.error);
			yield break;
		}
		a_complete(www.texture);
	}
}
