// Stand-in for Unity's UnityEngine.PlayerPrefs and UnityEngine.Application: prefs kept in memory and in <persistentDataPath>/playerprefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FileName = "playerprefs.txt";
		/// <summary>
		/// Unity keeps prefs in a platform store such as the registry or a plist. These live in a
		/// text file instead, one tab-separated line per entry of type (i, f or s), key and value.
		/// </summary>
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_LoadedFrom;
		static bool s_Dirty;

		// Unity saves the prefs on quit.
		static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (sender, e) => WriteIfDirty(); }

		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Prefs().TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Prefs().TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void DeleteKey(string key) { if (Prefs().Remove(key)) s_Dirty = true; }
		public static void DeleteAll() { Prefs().Clear(); s_Dirty = true; }

		public static void Save()
		{
			Prefs();
			Write(s_LoadedFrom);
		}

		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			Prefs()[key] = value;
			s_Dirty = true;
		}

		// The in-memory prefs belong to one data path: when it changes, the old ones are written (if their folder
		// still exists) and the new folder's file is loaded.
		static Dictionary<string, object> Prefs()
		{
			// Unity's prefs do not depend on persistentDataPath. Here, changing
			// PERSISTENT_DATA_PATH between calls switches to the prefs in another folder's file.
			string path = Application.persistentDataPath;
			if (path == s_LoadedFrom) return s_Values;
			WriteIfDirty();
			s_Values.Clear();
			s_LoadedFrom = path;
			s_Dirty = false;
			string file = Path.Combine(path, FileName);
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), value = Unescape(parts[2]);
					if (parts[0] == "i") s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (parts[0] == "f") s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
					else if (parts[0] == "s") s_Values[key] = value;
				}
			return s_Values;
		}

		static void WriteIfDirty()
		{
			if (s_Dirty && s_LoadedFrom != null && Directory.Exists(s_LoadedFrom)) Write(s_LoadedFrom);
		}

		static void Write(string folder)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, FileName), sb.ToString(), Encoding.UTF8);
			s_Dirty = false;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class Application
	{
		// From the environment variable PERSISTENT_DATA_PATH (read on each call), else "persistent" beside the program; created if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The last address given to OpenURL (there is no browser).
		public static string lastOpenedURL;

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}
}
