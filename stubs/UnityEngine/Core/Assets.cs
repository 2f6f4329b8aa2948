// Stand-in for Unity's API (not Unity): textures and fonts, Resources.Load of placeholder files, PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public static class Resources
	{
		// The game's Resources folder (copied beside the game assembly).
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };
		static readonly string[] fonts = { ".ttf", ".otf", ".fontsettings" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A texture for an image file, a font for a font file, named as the file; null when not found.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!loaded.TryGetValue(path, out Object found))
			{
				string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
				string name = Path.GetFileName(path);
				if (!Directory.Exists(dir)) return null;
				foreach (string file in Directory.GetFiles(dir, name + ".*"))
				{
					string ext = Path.GetExtension(file).ToLowerInvariant();
					if (Array.IndexOf(images, ext) >= 0) found = LoadImage(file);
					else if (Array.IndexOf(fonts, ext) >= 0) found = new Font();
					else continue;
					found.name = name;
					break;
				}
				if (found == null) return null;
				loaded[path] = found;
			}
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		// The size comes from a PNG header; other images read as 1x1.
		static Texture2D LoadImage(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				return new Texture2D((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
			return new Texture2D(1, 1);
		}
	}

	// Kept in a text file (one key<TAB>value line; the game keeps one base64 string), so saves survive a restart.
	public static class PlayerPrefs
	{
		public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArcheryGame", "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null && loadedFrom == FilePath) return prefs;
				prefs = new Dictionary<string, string>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length == 2) prefs[p[0]] = p[1];
					}
				return prefs;
			}
		}

		public static string GetString(string key) { return Prefs.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Prefs) lines.Add(kv.Key + "\t" + kv.Value);
			string dir = Path.GetDirectoryName(FilePath);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
