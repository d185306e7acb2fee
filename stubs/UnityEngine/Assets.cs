// Stand-in for Unity's Resources (a registry the host fills), PlayerPrefs (saved to a file) and the
// yield instructions coroutines wait on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

		/// <summary>Registers an asset under its Resources path; a GameObject becomes a prefab.</summary>
		public static void Register(string path, Object asset)
		{
			GameObject go = Object.GameObjectOf(asset);
			if (go != null) Engine.MakeAsset(go);
			registry[path] = asset;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!registry.TryGetValue(path, out asset)) return null;
			if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			GameObject go = Object.GameObjectOf(asset);
			if (go != null) {
				if (systemTypeInstance == typeof(GameObject)) return go;
				return go.GetComponent(systemTypeInstance);
			}
			return null;
		}

		/// <summary>
		/// Nothing is unloaded here, whereas Unity's call frees the assets that nothing references
		/// any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	/// <summary>Keys and values kept in memory and written to playerprefs.txt under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Values {
			get {
				if (values == null) Reload();
				return values;
			}
		}

		/// <summary>Forgets what is in memory and reads the saved file again, as a restarted program does.</summary>
		public static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				switch (parts[0]) {
				case "i": values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
				case "f": values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
				default: values[key] = text; break;
				}
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values) {
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static void DeleteAll() { Values.Clear(); }
	}

	public class YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
