// Stand-in for the project's Twitter wrapper (TwitterManager): keeps the posts it is given, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class TwitterManager : MonoBehaviour
{
	public static List<string> Posts = new List<string>();	// "point|cook name" of each screenshot post

	public void PostNativeScreenshot(string point, string cookName)
	{
		Posts.Add(point + "|" + cookName);
		Debug.Log("Twitter: screenshot post " + cookName + " " + point);
	}
}
