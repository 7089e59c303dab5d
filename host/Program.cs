// Stand-in for the Unity player: runs scene 0 frame by frame in simulated time and takes a player's
// commands from standard input, printing a transcript.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main()
	{
		// Sets the invariant culture on new threads; Start sets it on the current one, so float
		// parsing and printing always use '.'.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Start();
		string line;
		// Reads commands until quit is set or input ends, then saves PlayerPrefs once.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line);
		PlayerPrefs.Save();
	}

	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.quit = false;
		// Seeding with 1 makes a given command sequence give the same random results each run.
		UnityEngine.Random.generator = new System.Random(1);
		PlayerPrefs.Reload();
		// The scene builder must be registered before LoadScene(0). One frame then runs so the
		// transcript begins after the first update.
		Engine.RegisterScene(0, Scene.Build);
		Engine.LoadScene(0);
		Frames(1);
	}

	/// <summary>
	/// Frame rate is targetFrameRate when positive, otherwise 30.
	/// </summary>
	static float Fps => Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;

	static void Frames(int n, IEnumerable<KeyCode> keys = null, bool mouse = false, bool typed = false)
	{
		// Stops early once Engine.quit is set. With no keys an empty array is passed, and only the
		// first mouse button is ever reported.
		for (int i = 0; i < n && !Engine.quit; i++)
			Engine.Frame(keys ?? new KeyCode[0], new[] { mouse, false, false }, typed);
	}

	/// <summary>
	/// Seconds to frames, rounded, at least 1. At 30 fps "0.5" gives 15, while "0.01" gives 0.3,
	/// which rounds to 0 and is raised to 1.
	/// </summary>
	static int Count(string seconds) => Math.Max(1, (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) * Fps));

	/// <summary>
	/// Key names are joined by '+' and parsed case-insensitively; an unknown name throws
	/// ArgumentException, which Run reports as a bad command.
	/// </summary>
	static KeyCode[] Keys(string names) => names.Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();

	/// <summary>Carries out one command; each ends with one frame run.</summary>
	public static void Run(string line)
	{
		Console.WriteLine("> " + line);
		// Splits at the first space only, so arg keeps any later spaces.
		var parts = line.Trim().Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1] : "";
		try
		{
			switch (parts[0])
			{
				// Runs one frame fewer because the closing Frames(1) adds it: "wait 1" at 30 fps
				// runs 30 frames in all.
				case "wait": Frames(Count(arg) - 1); break;
				case "press": Frames(1, Keys(arg)); break;
				case "hold":
					var h = arg.Split(' ');
					// Expects "keys seconds"; without seconds h[1] throws IndexOutOfRangeException
					// and the command counts as bad.
					Frames(Count(h[1]), Keys(h[0]));
					break;
				case "type":
					// Each character is appended only to a focused, enabled, editable field, and
					// every character gets its own frame flagged as typed.
					foreach (char c in arg)
					{
						var field = InputField.focused;
						if (field != null && field.isActiveAndEnabled && !field.readOnly) field.text += c;
						Frames(1, typed: true);
					}
					break;
				// Returns because Click runs its own mouse frame, skipping the closing frame.
				case "click": Click(arg); return;
				case "screen": Show(); break;
				case "quit": Engine.quit = true; return;
				case "": break;
				// Unknown commands and quit return without running a frame.
				default: Console.WriteLine("unknown command " + parts[0]); return;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("bad command: " + line);
		}
		// Also runs after a bad command, since the catch falls through to here.
		Frames(1);
	}

	static void Click(string name)
	{
		// Picks the first active object with this exact name that has a HostButton; only when
		// there is none does it try names shown by GUI.
		var button = Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<HostButton>()).FirstOrDefault(b => b != null);
		if (button != null)
		{
			// Handler exceptions are logged, so one failing button does not end the run.
			try { button.onClick(); } catch (Exception e) { Debug.LogException(e); }
		}
		else if (GUI.shown.Contains(name)) GUI.Click(name);
		else Console.WriteLine("no button " + name);
		// The shown GUI names are cleared before the mouse-down frame, which can list them again.
		GUI.shown.Clear();
		Frames(1, mouse: true);
	}

	static void Show()
	{
		var root = Scene.root.transform;
		// Lists only root's direct children that are themselves active.
		Console.WriteLine("screens: " + string.Join(", ", Enumerable.Range(0, root.childCount).Select(root.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name)));
		foreach (var text in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>()).Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
			Console.WriteLine($"  {text.gameObject.name}: {text.text.Replace("\n", " / ")}" + (text.color == Color.gray ? " (greyed)" : ""));
		if (InputField.focused != null && InputField.focused.isActiveAndEnabled)
			Console.WriteLine($"input {InputField.focused.gameObject.name}: {InputField.focused.text}" + (InputField.focused.readOnly ? " (read-only)" : ""));
		var player = GameController.getInstance.player;
		if (player.gameObject.activeInHierarchy)
			Console.WriteLine($"player at {player.transform.position} in {player.transform.parent?.name}, health {player.health}");
		var enemies = Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("Enemy")).Select(o => $"{o.name} at {o.transform.position.x:0.0}");
		if (enemies.Any()) Console.WriteLine("enemies: " + string.Join(", ", enemies));
		var music = AudioControl.getInstance.music;
		Console.WriteLine("music: " + (music.isPlaying ? music.clip.name : "none") + ", cursor: " + Cursor.texture?.name);
		var sounds = AudioControl.getInstance.sounds;
		if (sounds.played.Count > 0) Console.WriteLine("sounds: " + string.Join(", ", sounds.played.Select(c => c.name)));
		// Clearing the played list means the next screen shows only sounds played since this one.
		sounds.played.Clear();
	}
}

/// <summary>A scene button: what the editor's Button onClick would call.</summary>
public class HostButton : MonoBehaviour
{
	/// <summary>
	/// Set by Scene.Button; Host.Click invokes it.
	/// </summary>
	public Action onClick;
}
