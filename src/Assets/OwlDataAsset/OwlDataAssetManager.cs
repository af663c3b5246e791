/*
 * Holds each table as a list of rows, each row mapping header names to cell text, in one shared
 * cache keyed by table name. Every lookup goes through GetTable, which parses the Resources file
 * on the first request and reuses the parsed rows afterwards. UpdateDB overwrites a table's entry
 * with a bundle's text, so calls made after it read the bundle rows. Searches scan rows in file
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

namespace OwlDataAssetComponent
{
	// The game's data tables: tab-separated text with a header row, Resources/Database/<table>, loaded on first use.
	public class OwlDataAssetManager
	{
		private static OwlDataAssetManager instance = null;

		public static OwlDataAssetManager Instance
		{
			get
			{
				if (instance == null)
					instance = new OwlDataAssetManager();
				return instance;
			}
		}

		private string m_language = string.Empty;
		private Dictionary<string, List<Dictionary<string, string>>> m_tables = new Dictionary<string, List<Dictionary<string, string>>>();

		public void SetDeviceLanguage(string a_language)
		{
			m_language = a_language;
		}

		// replaces the table with the bundle's text asset of that name
		public void UpdateDB(AssetBundle a_bundle, string a_table)
		{
			TextAsset t_text = a_bundle.LoadAsset<TextAsset>(a_table);
			if (t_text == null)
			{
				Debug.LogError("UpdateDB : no table " + a_table);
				return;
			}
			// A bundle without the asset leaves any cached table untouched.
			m_tables[a_table] = ReadTable(t_text.text);
		}

		// value of a_column in the row whose id is a_id; null when there is no such row
		public string GetDataById(string a_table, string a_column, string a_id)
		{
			foreach (Dictionary<string, string> row in GetTable(a_table))
			{
				// The first row with a matching id wins, and a table with no id column throws
				// KeyNotFoundException here.
				if (row["id"] == a_id)
				{
					string value;
					row.TryGetValue(a_column, out value);
					return value;
				}
			}
			return null;
		}

		// a new copy of each row whose a_column is a_value, keyed 0..n-1 in file order
		public Dictionary<int, Dictionary<string, string>> FindData(string a_table, string a_column, string a_value)
		{
			Dictionary<int, Dictionary<string, string>> rsp = new Dictionary<int, Dictionary<string, string>>();
			foreach (Dictionary<string, string> row in GetTable(a_table))
			{
				string value;
				if (row.TryGetValue(a_column, out value) && value == a_value)
				{
					// Copying means a caller's edits never reach the cached row; keys follow
					// rsp.Count, so three matches give keys 0, 1 and 2.
					rsp.Add(rsp.Count, new Dictionary<string, string>(row));
				}
			}
			return rsp;
		}

		public string GetStringData(string a_table, string a_column, int a_index)
		{
			// a_index counts data rows, with 0 being the line after the header; a bad index or
			// column throws.
			return GetTable(a_table)[a_index][a_column];
		}

		public List<string> GetStringDataAll(string a_table, string a_column)
		{
			List<string> rsp = new List<string>();
			foreach (Dictionary<string, string> row in GetTable(a_table))
			{
				rsp.Add(row[a_column]);
			}
			return rsp;
		}

		public List<int> GetIntDataAll(string a_table, string a_column)
		{
			List<int> rsp = new List<int>();
			foreach (string value in GetStringDataAll(a_table, a_column))
			{
				// An empty cell becomes 0, and text that is not an integer throws.
				rsp.Add(value.ToInt());
			}
			return rsp;
		}

		private List<Dictionary<string, string>> GetTable(string a_table)
		{
			if (!m_tables.ContainsKey(a_table))
			{
				TextAsset t_text = Resources.Load<TextAsset>("Database/" + a_table);
				if (t_text == null)
				{
					Debug.LogError("OwlDataAssetManager : no table " + a_table);
					// Nothing is cached for a missing table, so each later call loads and logs
					// again.
					return new List<Dictionary<string, string>>();
				}
				m_tables[a_table] = ReadTable(t_text.text);
			}
			return m_tables[a_table];
		}

		private static List<Dictionary<string, string>> ReadTable(string a_text)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			// Dropping \r lets Windows line endings parse; the empty line after a final newline is
			// skipped below.
			string[] lines = a_text.Replace("\r", "").Split('\n');
			string[] header = lines[0].Split('\t');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0)
					continue;
				string[] cells = lines[i].Split('\t');
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int c = 0; c < header.Length; c++)
				{
					// Short lines are padded with empty cells and extra cells are dropped: header
					// "id", "name" with a line holding only "7" gives id "7" and name "".
					row[header[c]] = c < cells.Length ? cells[c] : string.Empty;
				}
				rows.Add(row);
			}
			return rows;
		}
	}
}
