// Stand-in for Unity's WWW and WWWForm: file:// reads local files, http:// goes through the host's Servers map; done at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		byte[] m_raw;

		public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		/// <summary>
		/// Binary data is stored as a base64 text field in the URL-encoded body, unlike Unity,
		/// which switches the form to a multipart body.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
		public byte[] data
		{
			get
			{
				if (m_raw != null) return m_raw;
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
					sb.Append(sb.Length > 0 ? "&" : "").Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
		// (not Unity) the fields as added, for in-process servers; a raw post body has none
		public Dictionary<string, string> Fields
		{
			get
			{
				Dictionary<string, string> d = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> f in m_fields) d[f.Key] = f.Value;
				return d;
			}
		}
		internal static WWWForm Raw(byte[] body) { return new WWWForm { m_raw = body }; }
	}

	public class WWW : IDisposable
	{
		readonly string m_url;
		byte[] m_bytes;
		string m_error;
		AssetBundle m_bundle;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, byte[] postData) : this(url, postData == null ? null : WWWForm.Raw(postData)) { }
		/// <summary>
		/// The headers argument is ignored here, unlike Unity, which sends them with the request.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData) { }
		public WWW(string url, WWWForm form)
		{
			m_url = url;
			Fetch(url, form);
		}

		void Fetch(string url, WWWForm form)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring(7);
				int q = path.IndexOf('?');
				if (q >= 0) path = path.Substring(0, q);
				path = Uri.UnescapeDataString(path);
				if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
				else m_error = "Couldn't open file " + path;
				return;
			}
			string prefix = Longest(Servers.Handlers == null ? null : Servers.Handlers.Keys, url);
			if (prefix != null)
			{
				string answer = Servers.Handlers[prefix](url, form);
				if (answer == null) m_error = "404 Not Found";
				else m_bytes = Encoding.UTF8.GetBytes(answer);
				return;
			}
			prefix = Longest(Servers.Map == null ? null : Servers.Map.Keys, url);
			if (prefix != null && !Servers.Map[prefix].StartsWith(prefix)) { Fetch(Servers.Map[prefix] + url.Substring(prefix.Length), form); return; }
			m_error = "Cannot connect to destination host";
		}

		static string Longest(IEnumerable<string> prefixes, string url)
		{
			string best = null;
			if (prefixes != null)
				foreach (string p in prefixes)
					if (url.StartsWith(p, StringComparison.OrdinalIgnoreCase) && (best == null || p.Length > best.Length)) best = p;
			return best;
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes ?? new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return m_bytes == null ? "" : Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		/// <summary>
		/// Each read gives a new empty dictionary, unlike Unity, which fills it from the server's
		/// reply.
		/// </summary>
		public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
		public Texture2D texture { get { return m_bytes == null ? null : new Texture2D(m_bytes); } }
		public AssetBundle assetBundle { get { return m_bundle ?? (m_bundle = m_bytes == null ? null : AssetBundle.LoadFromMemory(m_bytes)); } }
		public void Dispose() { }

		/// <summary>
		/// The version and crc arguments are ignored and nothing is cached, unlike Unity, which
		/// keeps a versioned cache.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
