// Stand-in for Unity's assets: Resources (files under Engine.ResourcesPath), TextAsset, textures, AssetBundle (a zip of named files).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }

		// a file as the asset Unity would import from it: images as Texture2D, anything else as TextAsset
		internal static Object FromFile(string name, string extension, byte[] bytes, Type type)
		{
			string ext = extension.ToLowerInvariant();
			Object asset;
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
				asset = type == typeof(Sprite) ? (Object)new Sprite(new Texture2D(bytes)) : new Texture2D(bytes);
			else
				asset = new TextAsset(bytes);
			if (!type.IsInstanceOfType(asset)) return null;
			asset.name = name;
			return asset;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] m_bytes;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		internal Texture2D(byte[] bytes) { LoadImage(bytes); }
		// reads the size of a PNG; other images keep 0x0
		public bool LoadImage(byte[] data)
		{
			m_bytes = data;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			// Always returns true, and a JPEG keeps 0x0; Unity decodes PNG and JPEG alike and
			// returns false for data it can't read.
			return true;
		}
		/// <summary>
		/// Gives back whatever bytes were loaded, a JPEG included, and null for a texture made from
		/// a size; Unity always encodes the pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return m_bytes; }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get { return new Rect(0f, 0f, texture.width, texture.height); } }
		internal Sprite(Texture2D texture) { this.texture = texture; }
		/// <summary>
		/// The rect and pivot are ignored, so the sprite always covers the whole texture; Unity
		/// cuts the sprite to rect.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	public class Font : Object { }

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		// a file under Engine.ResourcesPath named by the path without extension (case ignored); prefabs are not files: null
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Engine.ResourcesPath;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i], false);
			string file = dir != null && Directory.Exists(dir) ? Match(Directory.GetFiles(dir), parts[parts.Length - 1], true) : null;
			if (file == null) return null;
			return TextAsset.FromFile(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file), systemTypeInstance);
		}
		static string Match(string[] entries, string name, bool withoutExtension)
		{
			Array.Sort(entries, StringComparer.Ordinal);
			foreach (string e in entries)
				if (string.Equals(withoutExtension ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
		public static void UnloadAsset(Object assetToUnload) { }
	}

	// An asset bundle as a zip archive of files; an asset's name is its file name without extension (case ignored).
	public class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, byte[]>> m_files = new List<KeyValuePair<string, byte[]>>();

		AssetBundle() { }

		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null; }
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			AssetBundle bundle = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						MemoryStream ms = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(ms);
						bundle.m_files.Add(new KeyValuePair<string, byte[]>(e.FullName, ms.ToArray()));
					}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The asset bundle can't be loaded: not a valid archive.");
				return null;
			}
			return bundle;
		}

		KeyValuePair<string, byte[]>? Entry(string name)
		{
			foreach (KeyValuePair<string, byte[]> f in m_files)
				if (string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(f.Key), name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(f.Key), name, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		public Object mainAsset { get { return null; } }
		public bool Contains(string name) { return Entry(name).HasValue; }
		public string[] GetAllAssetNames() { return m_files.ConvertAll(f => f.Key.ToLowerInvariant()).ToArray(); }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			KeyValuePair<string, byte[]>? f = Entry(name);
			return f.HasValue ? TextAsset.FromFile(Path.GetFileNameWithoutExtension(f.Value.Key), Path.GetExtension(f.Value.Key), f.Value.Value, type) : null;
		}
		public Object Load(string name) { return LoadAsset(name); }
		public Object Load(string name, Type type) { return LoadAsset(name, type); }
		/// <summary>
		/// The argument is ignored and assets already loaded stay usable; in Unity, true also
		/// destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}
}
