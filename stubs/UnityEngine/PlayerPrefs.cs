// Stand-in for UnityEngine's PlayerPrefs: kept in <Folder>/playerprefs.txt, one "type<TAB>key<TAB>value" line per key, escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_Folder = Environment.GetEnvironmentVariable("RUNNER_PREFS_DIR") ?? Directory.GetCurrentDirectory();
		static Dictionary<string, object> s_Values;

		/// <summary>
		/// Not in Unity: changing the folder drops the cached values, so the next read loads the
		/// file in that folder.
		/// </summary>
		public static string Folder { get { return s_Folder; } set { s_Folder = value; s_Values = null; } }
		static string FilePath { get { return Path.Combine(s_Folder, "playerprefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Unescape(p[2]);
						s_Values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return s_Values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Values reach the file only here; Unity also writes them when the application quits,
		/// which this stub never does.
		/// </summary>
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var pair in Values)
			{
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(pair.Value is int ? 'i' : 's').Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(s_Folder);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
