// Stand-in for the FirebaseCSharp REST wrapper: a JSON tree kept in a file in Application.persistentDataPath; objects keyed "0".."n" come back as lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace FirebaseCSharp
{
	public class FirebaseError
	{
		public string Message;
		public int ErrorCode;

		public FirebaseError(string message, int errorCode)
		{
			Message = message;
			ErrorCode = errorCode;
		}
	}

	public class DataSnapshot
	{
		public string RawJson;	// "null" when nothing is stored there
		public object RawValue;	// Dictionary<string, object>, List<object>, string, long, double, bool or null

		public IEnumerable<string> Keys
		{
			get
			{
				Dictionary<string, object> dict = RawValue as Dictionary<string, object>;
				return dict == null ? null : dict.Keys;
			}
		}

		public T Value<T>()
		{
			return (T)RawValue;
		}
	}

	public class Firebase
	{
		public static string FileName = "firebase.json";
		public event Action<Firebase, DataSnapshot> OnUpdateSuccess;
		public event Action<Firebase, FirebaseError> OnUpdateFailed;
		public event Action<Firebase, DataSnapshot> OnFetchSuccess;
		public event Action<Firebase, FirebaseError> OnFetchFailed;
		string host;
		string path;

		Firebase(string host, string path)
		{
			this.host = host;
			this.path = path;
		}

		public static Firebase CreateNew(string host)
		{
			return new Firebase(host, "");
		}

		public Firebase Child(string key)
		{
			return new Firebase(host, path == "" ? key : path + "/" + key);
		}

		public string FullKey
		{
			get { return path; }
		}

		public override string ToString()
		{
			return "https://" + host + "/" + path;
		}

		public static IEnumerator ToCoroutine(Action request)
		{
			yield return null;
			request();
		}

		public static IEnumerator ToCoroutine(Action<object> request, object value)
		{
			yield return null;
			request(value);
		}

		// Replaces the value at this path (null removes it), as a PUT does.
		public void SetValue(object value)
		{
			Write(value, false);
		}

		// Replaces the children the value names and keeps the others, as a PATCH does.
		public void UpdateValue(object value)
		{
			Write(value, true);
		}

		void Write(object value, bool merge)
		{
			DataSnapshot snapshot;
			try
			{
				string file = Path.Combine(Application.persistentDataPath, FileName);
				JsonObject root = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject : null;
				if (root == null)
					root = new JsonObject();
				JsonNode node = JsonSerializer.SerializeToNode(value);
				if (merge)
				{
					JsonObject merged = At(root) is JsonObject old ? (JsonObject)old.DeepClone() : new JsonObject();
					foreach (KeyValuePair<string, JsonNode> child in (JsonObject)node)
						merged[child.Key] = child.Value?.DeepClone();
					node = merged;
				}
				if (path == "")
					root = node as JsonObject ?? new JsonObject();
				else
				{
					string[] keys = path.Split('/');
					JsonObject parent = root;
					for (int i = 0; i < keys.Length - 1; i++)
					{
						JsonObject next = parent[keys[i]] as JsonObject;
						if (next == null)
						{
							next = new JsonObject();
							parent[keys[i]] = next;
						}
						parent = next;
					}
					if (node == null)
						parent.Remove(keys[keys.Length - 1]);
					else
						parent[keys[keys.Length - 1]] = node;
				}
				File.WriteAllText(file, root.ToJsonString());
				snapshot = Snapshot(node);
			}
			catch (Exception e)
			{
				if (OnUpdateFailed != null)
					OnUpdateFailed(this, new FirebaseError(e.Message, 500));
				return;
			}
			if (OnUpdateSuccess != null)
				OnUpdateSuccess(this, snapshot);
		}

		public void GetValue()
		{
			DataSnapshot snapshot;
			try
			{
				string file = Path.Combine(Application.persistentDataPath, FileName);
				snapshot = Snapshot(At(File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null));
			}
			catch (Exception e)
			{
				if (OnFetchFailed != null)
					OnFetchFailed(this, new FirebaseError(e.Message, 500));
				return;
			}
			if (OnFetchSuccess != null)
				OnFetchSuccess(this, snapshot);
		}

		// The node at this path under the given root, or null.
		JsonNode At(JsonNode node)
		{
			if (path != "")
				foreach (string key in path.Split('/'))
					node = node is JsonObject ? node[key] : null;
			return node;
		}

		static DataSnapshot Snapshot(JsonNode node)
		{
			DataSnapshot snapshot = new DataSnapshot();
			snapshot.RawValue = ToValue(node);
			snapshot.RawJson = JsonSerializer.Serialize(snapshot.RawValue);
			return snapshot;
		}

		// The JSON as Firebase hands it back: objects whose keys are the indexes "0".."n" become lists.
		static object ToValue(JsonNode node)
		{
			if (node == null)
				return null;
			if (node is JsonArray)
			{
				List<object> list = new List<object>();
				foreach (JsonNode item in (JsonArray)node)
					list.Add(ToValue(item));
				return list;
			}
			if (node is JsonObject)
			{
				JsonObject obj = (JsonObject)node;
				// This stub turns an object into a list only when its keys are exactly "0" to
				// Count-1. Real Firebase also returns an array, padded with nulls, when the keys
				// are sparse integers but more than half of 0..max are present.
				bool isList = obj.Count > 0;
				for (int i = 0; i < obj.Count && isList; i++)
					isList = obj.ContainsKey(i.ToString());
				if (isList)
				{
					List<object> list = new List<object>();
					for (int i = 0; i < obj.Count; i++)
						list.Add(ToValue(obj[i.ToString()]));
					return list;
				}
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (KeyValuePair<string, JsonNode> pair in obj)
					dict[pair.Key] = ToValue(pair.Value);
				return dict;
			}
			JsonElement element = JsonSerializer.SerializeToElement(node);
			switch (element.ValueKind)
			{
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long number;
					if (element.TryGetInt64(out number))
						return number;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
			}
			return null;
		}
	}
}
