// Stand-in for Unity's services: logging, PlayerPrefs in a file, Application, Screen, Cursor, scene
// loading, immediate-mode GUI buttons, assets, audio, animators and the camera. Plain state, own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) => output(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => output("Warning: " + message);
		public static void LogError(object message) => output("Error: " + message);
		public static void LogException(Exception e)
		{
			var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			output($"{e.GetType().Name}: {e.Message} {frame}");
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		public static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file).Where(l => l.Contains('=')))
						prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				return prefs;
			}
		}

		/// <summary>Drops what is in memory, so the next read takes the file again (a new run).</summary>
		public static void Reload() => prefs = null;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		/// <summary>
		/// The fullscreen argument is ignored and only the stored sizes change, unlike Unity, which
		/// also switches the display mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static Texture2D texture;
		/// <summary>
		/// Only stores the texture; the hotspot and mode are ignored.
		/// </summary>
		public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) => texture = t;
	}

	public static class GUI
	{
		internal static string click, clicked;
		public static readonly GUISkin skin = new GUISkin();
		/// <summary>Lets the host click a GUI button by its label; it answers in the next OnGUI.</summary>
		public static void Click(string label) => click = label;
		public static readonly HashSet<string> shown = new HashSet<string>();
		public static bool Button(Rect rect, string label)
		{
			shown.Add(label);
			return clicked == label;
		}
	}

	public class GUISkin { public GUIStyle label = new GUIStyle(); }
	public class GUIStyle { public int fontSize; }

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class Sprite : Object { }
	public class Texture2D : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		public readonly List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that does not loop, unlike Unity, where
		/// it turns false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip c) => played.Add(c);
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public string trigger;
		public void SetBool(string name, bool value) => bools[name] = value;
		public void SetTrigger(string name) => trigger = name;
	}

	public class Animation : Behaviour { }
	public class Camera : Behaviour { }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public struct LayerMask
	{
		public int value;
		public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		public static int NameToLayer(string name) => layers.TryGetValue(name, out var l) ? l : -1;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int index) => Engine.pendingScene = index;
	}
}
