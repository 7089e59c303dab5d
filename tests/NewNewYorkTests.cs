/*
 * Drives the New New York, radioactive river and third bar chapters through scripted input, then
 * checks the transcript and the game state they leave. Each test starts a run from a saved
 * checkpoint with the kate companion through From and reads the live controller through Game. Some
 * tests then call controller methods directly and feed more commands through Host.Run, so later
 * asserts depend on the state that the earlier commands built up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NewNewYorkTests
{
	/// <summary>
	/// Fixes the companion to kate for every test in the class; Session.From wipes the prefs file
	/// and Steam stats first, so each run starts from only the given checkpoint.
	/// </summary>
	static string From(string checkPoint, params string[] commands) => Session.From(checkPoint, "kate", commands);

	/// <summary>
	/// Read after a run has finished, so it sees that run's controller through getInstance.
	/// </summary>
	static GameController Game => Session.Game;

	[Fact]
	public void NewNewYorkHovanTheSceneTheCompanionTheVanAndTheRiver()
	{
		// Typing your mama and pressing Return answers the scene's typed prompt; each screen
		// command after a wait puts chapter titles and dialogue lines into the log that the
		// asserts search.
		var log = From("nny", "hold D 1.4", "press E", "wait 3", "type your mama", "press Return", "wait 5.5", "screen",
			"wait 4", "screen", "hold D 1.3", "press E", "wait 3", "screen", "hold D 1.3", "press E", "wait 5", "screen", "hold D 2.2", "wait 1.5", "screen");
		Assert.Contains("Achievment 'ach_your_mama_so' unlocked!", log);
		Assert.Contains("chapter: 12 seconds later", log);
		Assert.Contains("text: Hovan / That was quick.", log);
		Assert.Contains("text: Kate / The river is waiting.", log);
		Assert.Contains("music: furgon", log);
		Assert.Contains("explosion2, earthquake", log);
		Assert.True(Game.corndogWan.enabled);
		Assert.Contains("chapter: Chapter 11. The radioactive river", log);
		Assert.True(Game.radioactiveRiver.gameObject.activeSelf);
		// At the end of the river chapter the checkpoint is drisnya, the same name the next test
		// starts from.
		Assert.Equal(CheckPoint.drisnya, Game.checkPoint);
		// Talk.Reply starts its own fresh run, so it replaces the run that Game points at; it must
		// come after every assert that reads Game.
		Assert.Equal(245, Talk.Reply(243, "hello"));
	}

	[Fact]
	public void RiverScreensForwardThePileAndBackToNewNewYork()
	{
		// One second left and eighteen seconds right from the river start reach the two screen
		// edges, at x -8.80 and 8.80; the later E presses pick up the game and empty the pile
		// before the walk back.
		var log = From("drisnya", "hold A 1", "screen", "hold D 18", "screen", "hold A 0.8", "press E", "wait 3", "screen",
			"hold A 17.5", "screen", "hold A 3.2", "press E", "wait 3", "screen");
		Assert.Contains("player at (-8.80, ", log);
		Assert.Contains("player at (8.80, ", log);
		Assert.Contains("Achievment 'ach_game_of_age' unlocked!", log);
		Assert.Contains("text: System / The game is picked up.", log);
		Assert.True(Game.radioactiveRiver.pile.IsPlaying("shit_pile_empty"));
		Assert.Contains("Achievment 'ach_culture_capital' unlocked!", log);
		Assert.Contains("text: Hovan / My advice: go back to the bar.", log);
		// Leaving the river to the left switches back, so New New York is active and the river is
		// not.
		Assert.True(Game.newNewYork.activeSelf && !Game.radioactiveRiver.gameObject.activeSelf);
	}

	[Fact]
	public void BarAfterNewNewYorkVanomasBogdanThePrinceAndSkolkovoOnTheMap()
	{
		var log = From("bar3", "wait 6", "hold D 1.7", "press E", "wait 3", "hold D 0.7", "press E", "wait 3", "screen");
		Assert.Contains("text: Vanomas / I'm Vanomas.\n  text: Vanomas / Go to Skolkovo.\n  text: Vanomas / Good luck.", log);
		// Bogdan's first line is one of three, so the regex accepts any of them while still
		// requiring the Prince's line right after it.
		Assert.Matches("text: Bogdan / (Pour me one.|I remember you.|Don't disturb my drinking.)\n  text: Prince / I'm the prince of this bar.", log);
		// Talking in the bar moves the open map mark from New New York to Skolkovo.
		Assert.True(Game.skolkovoMark.activeSelf && !Game.newNewYorkMark.activeSelf);
		Assert.Equal(CheckPoint.bar3, Game.checkPoint);
	}

	[Fact]
	public void BeforeTheSceneTheRiverAndTheCompanionWaitAndAfterItHovanIsQuiet()
	{
		// Walking and pressing E before the scene must not start a dialogue or open the river.
		From("nny", "hold D 2.7", "press E", "wait 2", "hold D 3.3", "wait 3");
		Assert.False(Game.dialogue.isDialogueActive);
		Assert.True(Game.newNewYork.activeSelf && !Game.radioactiveRiver.gameObject.activeSelf);
		// Starts the scene by calling it directly and keeps driving the same live run with
		// Host.Run, so only state is checked afterwards, not a transcript.
		Game.SexScreen();
		foreach (var c in new[] { "wait 8", "hold A 4.6", "press E", "wait 3", "hold A 2", "wait 3" }) Host.Run(c);
		Assert.Equal(249, Game.dialogue.npcSpeech.id);
		Assert.True(Game.newNewYork.activeSelf);
	}

	[Fact]
	public void AfterTheRiverItIsClosedAndTheWayOutWaitsForHovansAdviceGivenOnce()
	{
		From("drisnya", "wait 1");
		Game.radioactiveRiver.goingBack = true;
		Game.CompleteRadioactiveRiver();
		// After the river is completed, walking right and then far left must not reopen it.
		foreach (var c in new[] { "hold D 1", "wait 3", "hold A 6.5", "wait 3" }) Host.Run(c);
		Assert.True(Game.newNewYork.activeSelf && !Game.radioactiveRiver.gameObject.activeSelf);
		foreach (var c in new[] { "hold D 1.9", "press E", "wait 3", "press E", "wait 3" }) Host.Run(c);
		Assert.Equal(250, Game.dialogue.npcSpeech.id);
		Assert.Equal(1, Game.dialogue.contentParent.transform.childCount);
		foreach (var c in new[] { "hold A 2.5", "wait 1.5" }) Host.Run(c);
		// Only after the advice does walking left leave New New York, and the next chapter title
		// is then on the between-screens text.
		Assert.False(Game.newNewYork.activeSelf);
		Assert.Equal("Chapter 12. The road home", Game.betweenScreens.chapter.text);
	}
}
