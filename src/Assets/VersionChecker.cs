using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Runs three server checks as coroutines, each fetching a config file under the given base URL and
/// answering through a callback once the download ends, so results arrive on a later frame, not
/// during the public call.
/// </summary>
public class VersionChecker : MonoBehaviour {


	public delegate void delegate_ConResult(int arg_Result, string arg_Version);
	public delegate void delegate_Result(int arg_Result);
	public delegate void delegate_Result2(string arg_Result);
	public delegate void delegate_Result_error();

	public void IsCheckPath(string arg_URL, delegate_Result2 arg_del_Result, delegate_Result_error arg_del_Error)
	{
		StartCoroutine(cor_IsCheckPath(arg_URL, arg_del_Result, arg_del_Error));
	}
	IEnumerator cor_IsCheckPath(string arg_URL, delegate_Result2 arg_del_Result, delegate_Result_error arg_del_Error)
	{
		// The random key query value (0 to 999) changes the URL so a cached copy is less likely to
		// be served.
		WWW www_PatchList = new WWW(arg_URL  + "path.cfg" + "?key=" + UnityEngine.Random.Range(0,1000));
		yield return www_PatchList;
		
		if (www_PatchList.error == null) 
		{
			XmlDocument xmldoc_Server = new XmlDocument();
			// With no resolver, external resources referenced by the downloaded XML are not
			// fetched.
			xmldoc_Server.XmlResolver = null;

			if (string.IsNullOrEmpty(www_PatchList.text.Trim()))
			{
				arg_del_Error();
			}
			else
			{
				
				xmldoc_Server.LoadXml(www_PatchList.text);
				XmlNodeList nlst_Version = xmldoc_Server.SelectNodes("//path");
				
				// Only the value attribute of the first path element is read; later path elements
				// are ignored.
				string path = nlst_Version.Item(0).Attributes.GetNamedItem("value").Value;
	
				arg_del_Result(path);

			}
		}
		else
		{
			arg_del_Error();
		}
	}


	public void IsAvailableVersion(string arg_IP, string arg_CurrentVersion, delegate_Result arg_del_Result)
	{
		StartCoroutine(cor_IsAvailableVersion(arg_IP, arg_CurrentVersion, arg_del_Result));
	}
	IEnumerator cor_IsAvailableVersion(string arg_IP, string arg_CurrentVersion, delegate_Result arg_del_Result)
	{
		WWW www_PatchList = new WWW(arg_IP + "version.cfg" + "?key=" + UnityEngine.Random.Range(0, 1000));
		yield return www_PatchList;
		if (www_PatchList.error == null) 
		{

			XmlDocument xmldoc_Server = new XmlDocument();
			xmldoc_Server.XmlResolver = null;
			xmldoc_Server.LoadXml(www_PatchList.text);

			XmlNodeList nlst_Version = xmldoc_Server.SelectNodes("//version");

			string Version = nlst_Version.Item(0).Attributes.GetNamedItem("value").Value;
			
            // The server values "0" and "1" are tested before the version comparison, so they win
            // even when the client version matches: "0" gives 2, "1" gives 3, an exact match gives
            // 1, any other value gives 0, and a download error gives -1.
            if (Version.Equals("0"))
			{
				arg_del_Result(2);
			}
			else if(Version.Equals("1"))
			{
				arg_del_Result(3);
			}
            else if (arg_CurrentVersion.Equals(Version))
			{
                arg_del_Result(1);
			}
			else
			{
				arg_del_Result(0);
			}
		}
		else
		{
			arg_del_Result(-1);
		}
	}

	public void IsAvailableConVersion(string arg_IP, string arg_CurrentVersion, delegate_ConResult arg_del_Result)
	{
		StartCoroutine(cor_IsAvailableConVersion(arg_IP, arg_CurrentVersion, arg_del_Result));
	}
	IEnumerator cor_IsAvailableConVersion(string arg_IP, string arg_CurrentVersion, delegate_ConResult arg_del_Result)
	{
		
		WWW www_PatchList = new WWW(arg_IP + "content.cfg" + "?key=" + UnityEngine.Random.Range(0, 1000));
		yield return www_PatchList;

		XmlDocument xmldoc_Server = new XmlDocument();
		xmldoc_Server.XmlResolver = null;
		
		// A download error and a blank body both report 0 with a null version, which tells them
		// apart from a mismatch, where the version is passed.
		if (www_PatchList.error != null || string.IsNullOrEmpty(www_PatchList.text.Trim()))
		{
			arg_del_Result(0, null);
		}
		else
		{

			xmldoc_Server.LoadXml(www_PatchList.text);
			
			XmlNodeList nlst_Version = xmldoc_Server.SelectNodes("//version");

			string Version = nlst_Version.Item(0).Attributes.GetNamedItem("value").Value;
            // Plain string equality, so "1.2" against "1.2.0" reports 0.
            if (arg_CurrentVersion.Equals(Version))
			{
				arg_del_Result(1, Version);
			}
			else
			{
				arg_del_Result(0, Version);
			}
		}
	}

}
