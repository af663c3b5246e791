/*
 * Reads an XML list of bundle names from the server, then downloads the bundles one after another
 * and keeps each under its name. SetUpdateListFile must run first, because every URL is built from
 * the folder it sets. While a load runs, a caller can poll the getters for the current file, its
 * progress and the counts. A failed download calls the retry delegate and stops, and the bundles
 * already fetched stay stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

// Downloads the asset bundles named in the server's update list (<file value="name"/> entries) and keeps them by name.
public class AssetBundleLoader : MonoBehaviour
{
	public delegate void delegate_Retry();
	public delegate void delegate_Bundle(AssetBundle arg_Bundle);

	private string m_url;
	private string m_list_file;

	private Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();
	private WWW m_www_loading;
	private string m_loading_name;
	private int m_loaded_number = 0;
	/// <summary>
	/// This stays -1 until the list has been read, so a caller polling the counts can tell an
	/// unread list apart from an empty one, which gives 0.
	/// </summary>
	private int m_total_number = -1;

	public void SetUpdateListFile(string arg_BaseURL, string arg_Path, string arg_ListFile)
	{
		// No slash is put between the two parts, so base "B" and path "P" give "BP/", and
		// arg_BaseURL must end with its own slash.
		m_url = string.Format("{0}{1}/", arg_BaseURL, arg_Path);
		m_list_file = arg_ListFile;
	}

	// a_retry is called when a download fails
	public void LoadAssetBundles(delegate_Retry a_retry)
	{
		StartCoroutine(cor_LoadAssetBundles(a_retry));
	}
	IEnumerator cor_LoadAssetBundles(delegate_Retry a_retry)
	{
		m_loaded_number = 0;
		m_total_number = -1;

		// The random key from 0 to 999 changes the URL on each try, so a cached copy of an older
		// list is less likely to be served.
		WWW www_List = new WWW(m_url + m_list_file + "?key=" + Random.Range(0, 1000));
		yield return www_List;
		if (www_List.error != null)
		{
			Debug.Log("AssetBundleLoader : " + www_List.error);
			a_retry();
			yield break;
		}

		XmlDocument xmldoc_List = new XmlDocument();
		xmldoc_List.XmlResolver = null;
		xmldoc_List.LoadXml(www_List.text);
		List<string> names = new List<string>();
		foreach (XmlNode node in xmldoc_List.SelectNodes("//file"))
		{
			names.Add(node.Attributes.GetNamedItem("value").Value);
		}
		m_total_number = names.Count;

		foreach (string name in names)
		{
			m_loading_name = name;
			m_www_loading = new WWW(m_url + name);
			yield return m_www_loading;
			if (m_www_loading.error != null)
			{
				Debug.Log("AssetBundleLoader : " + m_www_loading.error);
				m_loading_name = null;
				a_retry();
				yield break;
			}
			// A name listed twice is downloaded twice, and the later bundle replaces the stored
			// one.
			m_bundles[name] = m_www_loading.assetBundle;
			m_loaded_number++;
		}
		m_loading_name = null;
	}

	public string GetCurrentLoadingFile_Name()
	{
		return m_loading_name;
	}

	public float GetCurrentLoadingFile_Progress()
	{
		if (m_www_loading == null)
			return 0f;
		return m_www_loading.progress;
	}

	public int GetLoadedFileNumber()
	{
		return m_loaded_number;
	}

	public int GetTotalFileNumberToLoad()
	{
		return m_total_number;
	}

	// the bundle of that name: the one already loaded, or downloaded now
	public void GetSingleAssetBundle(string arg_Name, delegate_Bundle arg_del_Result)
	{
		if (m_bundles.ContainsKey(arg_Name))
		{
			arg_del_Result(m_bundles[arg_Name]);
			return;
		}
		// On failure this only logs an error and never calls arg_del_Result. Two calls for a name
		// not yet stored start two downloads.
		StartCoroutine(cor_GetSingleAssetBundle(arg_Name, arg_del_Result));
	}
	IEnumerator cor_GetSingleAssetBundle(string arg_Name, delegate_Bundle arg_del_Result)
	{
		WWW www_Bundle = new WWW(m_url + arg_Name);
		yield return www_Bundle;
		if (www_Bundle.error != null)
		{
			Debug.LogError("AssetBundleLoader : " + www_Bundle.error);
			yield break;
		}
		m_bundles[arg_Name] = www_Bundle.assetBundle;
		arg_del_Result(m_bundles[arg_Name]);
	}
}
