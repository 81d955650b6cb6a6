// A stand-in for Unity: input, screen, time, application, player prefs, resources, JSON and GUI events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>As on a phone, the mouse follows the first touch.</summary>
	public static class Input
	{
		internal static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && touches.Length > 0 && touches[0].phase == TouchPhase.Began;
		}

		public static Vector3 mousePosition { get { return touches.Length > 0 ? touches[0].position : new Vector2(0f, 0f); } }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here with fixed defaults, unlike Unity, where Screen.width and height are
		/// read-only and follow the device.
		/// </summary>
		public static int width { get; set; } = 1080;

		public static int height { get; set; } = 1920;
	}

	public static class Time
	{
		/// <summary>
		/// Always 1/30 s here, unlike Unity, where deltaTime follows each frame's real duration.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;

		public bool isDone { get; internal set; }

		public float progress { get; internal set; }
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.GetTempPath();

		/// <summary>The browser: the address is printed and recorded.</summary>
		public static void OpenURL(string url) { Engine.Record("browser: open " + url); }

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

		/// <summary>Progress rises by 0.1 a frame to 0.9; the frame after, the scene switches.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadSceneAsync(name); }
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { ints[key] = value; }

		public static bool HasKey(string key) { return ints.ContainsKey(key); }
	}

	/// <summary>Files under Resources/ beside the program, named by their path without extension,
	/// case-insensitively: .json and .txt are text assets, .png textures or sprites, .wav clips.</summary>
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Files("").Where(f => Named(f).Equals(path, StringComparison.OrdinalIgnoreCase))
				.Select(f => Read(f, systemTypeInstance)).FirstOrDefault(o => o != null);
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = path.TrimEnd('/') + "/";
			return Files(folder).Select(f => Read(f, systemTypeInstance)).Where(o => o != null).ToArray();
		}

		static IEnumerable<string> Files(string folder)
		{
			if (!Directory.Exists(Root))
				return new string[0];
			return Directory.GetFiles(Root, "*", SearchOption.AllDirectories)
				.Where(f => Named(f).StartsWith(folder, StringComparison.OrdinalIgnoreCase))
				.OrderBy(f => f, StringComparer.Ordinal);
		}

		static string Named(string file)
		{
			string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
			return relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
		}

		static Object Read(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".json":
				case ".txt":
					return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { name = name, text = File.ReadAllText(file) } : null;
				case ".png":
					if (!type.IsAssignableFrom(typeof(Texture2D)) && type != typeof(Sprite))
						return null;
					Texture2D texture = new Texture2D(1, 1) { name = name };
					texture.LoadImage(File.ReadAllBytes(file));
					return type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f) : texture;
				case ".wav":
					return type.IsAssignableFrom(typeof(AudioClip)) ? new AudioClip { name = name, length = WavSeconds(File.ReadAllBytes(file)) } : null;
				default:
					return null;
			}
		}

		/// <summary>The data chunk's size over the byte rate of the fmt chunk.</summary>
		static float WavSeconds(byte[] wav)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
			{
				string chunk = Encoding.ASCII.GetString(wav, at, 4);
				if (chunk == "fmt ")
					byteRate = BitConverter.ToInt32(wav, at + 16);
				else if (chunk == "data")
					return (float)BitConverter.ToInt32(wav, at + 4) / byteRate;
			}
			return 0f;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>
		/// System.Text.Json here fills public properties as well as fields and throws on malformed
		/// text, unlike Unity's JsonUtility, which fills fields only.
		/// </summary>
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	public static class GUI
	{
		public static int depth;
	}

	public enum EventType { Repaint }

	/// <summary>The engine sends OnGUI once a frame, as the repaint.</summary>
	public class Event
	{
		/// <summary>
		/// Always a Repaint event here, unlike Unity, which sets Event.current to each input or
		/// layout event in turn.
		/// </summary>
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}
}
