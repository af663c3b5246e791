/*
 * Runs each request as a coroutine on HttpManager's runner: builds a WWWForm from the dictionary,
 * waits for the WWW, then calls one of the two callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Posts a form and reads the JSON reply into T (public fields by name).
public class HttpRequester_ForStructure
{
	public void Request_For_Structured<T>(string a_url, Dictionary<string, string> a_form, Action<T> a_complete, Action<int, string> a_fail)
	{
		HttpManager.Runner().StartCoroutine(cor_Request(a_url, a_form, a_complete, a_fail));
	}

	IEnumerator cor_Request<T>(string a_url, Dictionary<string, string> a_form, Action<T> a_complete, Action<int, string> a_fail)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> kvp in a_form)
		{
			form.AddField(kvp.Key, kvp.Value);
		}

		WWW www = new WWW(a_url, form);
		yield return www;

		if (www.error != null)
		{
			// A transport error reports code -1 with WWW's message; a reply that is not valid JSON
			// throws inside the coroutine instead, so neither callback runs.
			a_fail(-1, www.error);
			yield break;
		}

		System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions();
		options.IncludeFields = true;
		// Numbers sent as JSON strings, such as "result":"0", still fill int fields.
		options.NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString;
		a_complete(System.Text.Json.JsonSerializer.Deserialize<T>(www.text, options));
	}
}
