using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's scene 0 through its command interface and returns the transcript.</summary>
public static class Session
{
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

	/// <summary>A run that starts with no save.</summary>
	public static string Fresh(params string[] commands)
	{
		File.Delete(prefs);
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

	public static GameController Game => GameController.getInstance;
}
