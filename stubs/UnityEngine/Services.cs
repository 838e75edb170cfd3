// Stand-in for the Unity engine's services: Time, Screen, Input, Debug, PlayerPrefs, Application,
// Resources, AudioListener and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.frame / (float)Engine.FramesPerSecond; } }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool down;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static bool GetKey(KeyCode key) { return false; }
		internal static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		/// <summary>Set by the host, as a stick or keys would.</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		internal static void Clear() { axes.Clear(); down = false; mousePosition = Vector3.zero; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		internal static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Kept in memory; an unset key reads 0 or "".</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		internal static void DeleteAll() { prefs.Clear(); }
	}

	public static class Application
	{
		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); }
	}

	public static class Resources
	{
		/// <summary>The prefab that the host registered under the name, or null.</summary>
		public static Object Load(string path) { return Engine.Prefab(path); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// A real HTTP GET, done when made. The environment variable WWW_BASE, when set, replaces the
	/// scheme and host of the URL, so that a server on this machine can answer.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(3) };
		readonly string url;
		Texture2D loaded;
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			string root = Environment.GetEnvironmentVariable("WWW_BASE");
			Uri uri = new Uri(url);
			this.url = string.IsNullOrEmpty(root) ? url : root.TrimEnd('/') + uri.PathAndQuery;
			try
			{
				using (HttpResponseMessage response = client.GetAsync(this.url).GetAwaiter().GetResult())
				{
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					else text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				}
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		/// <summary>Named after the URL's file; the image is not decoded.</summary>
		public Texture2D texture
		{
			get
			{
				if (loaded == null) loaded = new Texture2D(0, 0) { name = System.IO.Path.GetFileName(new Uri(url).AbsolutePath) };
				return loaded;
			}
		}
	}
}
