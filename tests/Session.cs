using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's scene 0 through its command interface and returns the transcript.</summary>
public static class Session
{
	static readonly string prefs = Path.Combine(Path.GetTempPath(), $"game-tests-prefs-{Environment.ProcessId}.txt");

	/// <summary>A run that starts with no save.</summary>
	public static string Fresh(params string[] commands)
	{
		File.Delete(prefs);
		Steamworks.SteamUserStats.ResetAllStats(true);
		return Again(commands);
	}

	/// <summary>A new run that keeps the save of the last one.</summary>
	public static string Again(params string[] commands)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			Host.Start();
			foreach (var c in commands) Host.Run(c);
			PlayerPrefs.Save();
		}
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>A new run from a save at this checkpoint with this companion: Continue, then the commands.</summary>
	public static string From(string checkPoint, string companion, params string[] commands)
	{
		Fresh();
		PlayerPrefs.SetString("chck", checkPoint);
		PlayerPrefs.SetString("prf", companion);
		PlayerPrefs.Save();
		return Again(new[] { "click Continue", "wait 4" }.Concat(commands).ToArray());
	}

	/// <summary>More commands in the live run; returns their transcript.</summary>
	public static string Run(params string[] commands)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { foreach (var c in commands) Host.Run(c); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static GameController Game => GameController.getInstance;
}

public static class Talk
{
	/// <summary>In a new run, opens NPC line id, answers it as a player types, and returns the NPC line that answers.</summary>
	public static int Reply(int id, string answer, string biography = "")
	{
		Session.Fresh();
		Session.Game.biography = biography;
		var dialogue = Session.Game.dialogue;
		dialogue.StartDialogue(id);
		for (int i = 0; i < 100 && dialogue.inputField.readOnly; i++) Host.Run("wait 0.1");
		Host.Run("type " + answer);
		Host.Run("press Return");
		for (int i = 0; i < 100 && dialogue.npcSpeech.id == id; i++) Host.Run("wait 0.1");
		return dialogue.npcSpeech.id;
	}
}
