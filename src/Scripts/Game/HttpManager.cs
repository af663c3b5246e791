using UnityEngine;

// The game's web access: form posts with JSON replies and image downloads, run as coroutines on a hidden object.
public static class HttpManager
{
	public static HttpRequester_ForStructure m_HttpRequester_ForStructure = new HttpRequester_ForStructure();
	public static WebDownloader m_WebDownloader = new WebDownloader();

	private static HttpRunner m_runner = null;

	// the object that runs the requests (made again after a scene wipe)
	public static MonoBehaviour Runner()
	{
		if (m_runner == null)
		{
			GameObject obj = new GameObject("HttpManager");
			Object.DontDestroyOnLoad(obj);
			m_runner = obj.AddComponent<HttpRunner>();
		}
		return m_runner;
	}
}
