/*
 * Checks the start menu, the character generator, dialogue, death, saving and the Steam hooks,
 * each from a run that Session sets up. Fresh wipes the prefs file and Steam stats, while Again
 * starts a new run over the same prefs, so a test that saves and then calls Again sees its own
 * save. Some tests set GameController fields directly to reach a state without playing to it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// A biography the New game screen accepts, unlike the nine-character one refused in the test
	/// below.
	/// </summary>
	const string Bio = "I was born in a small town by the river and grew up reading old books about the world before the bombs fell, then I left home to find my own way.";

	[Fact]
	public void TablesLoadAndTheStartWindowShowsLocalizedLabels()
	{
		var log = Session.Fresh("wait 1", "screen");
		Assert.Contains("screens: GameController, SteamManager, startWindow", log);
		Assert.Contains("New game label: New game", log);
		// The first transcript line includes the current OS user name.
		Assert.Contains(Environment.UserName, log.Split('\n')[0]);
		Assert.Contains("cursor: menu cursor", log);
	}

	[Fact]
	public void NewGameRefusesAShortBiographyThenFadesIntoTheNuclearScreenAndChapterOne()
	{
		var log = Session.Fresh("click New game", "click biography", "type too short", "click Done", "wait 1", "screen");
		// Nine of 140 characters leave the Yes button gray, and the generator has rolled 36
		// skills, each from 20 to 34.
		Assert.Contains("characters: Characters: 9/140", log);
		Assert.Contains("screens: GameController, SteamManager, characterGenerator", log);
		var generator = Session.Game.characterGenerator.GetComponent<CharacterGenerator>();
		Assert.Equal(Color.gray, generator.yesButton.color);
		Assert.Equal(36, generator.skills.Count);
		Assert.All(generator.skills, s => Assert.InRange(s.skill, 20, 34));
		// The second run fades through the nuclear screen into chapter 1; after its Escape the
		// game is not paused and the biography is kept on the controller.
		log = Session.Fresh("click New game", "click biography", "type " + Bio, "click Done", "wait 4", "screen", "wait 3", "screen", "press Escape", "wait 4", "screen");
		Assert.Contains("screens: GameController, SteamManager, nuclear", log);
		Assert.Contains("chapter: Chapter 1. Briefing", log);
		Assert.Contains("text: Commander / Soldier, ready for the briefing?", log);
		Assert.False(Session.Game.paused);
		Assert.Equal(Bio, Session.Game.biography);
		Assert.Contains("cursor: game cursor", log);
	}

	[Fact]
	public void AgeAndAvatarStayWithinTheirBoundsAndCtrlCUnlocksSmartMove()
	{
		// Age minus and previous avatar at the start must not go below the lowest values, and 70
		// age raises and 5 next avatars stop at 80 and index 4.
		var log = Session.Fresh(new[] { "click New game", "click Age -", "click Prev avatar" }
			.Concat(Enumerable.Repeat("click Age +", 70)).Concat(Enumerable.Repeat("click Next avatar", 5)).Append("hold LeftControl+C 0.1").Append("screen").ToArray());
		Assert.Contains("  age: 80", log);
		Assert.Contains("  avatar index: 4", log);
		Assert.Contains("Achievment 'ach_smart_move' unlocked!", log);
		Session.Fresh("click New game", "click Age -", "click Prev avatar");
		var generator = Session.Game.characterGenerator.GetComponent<CharacterGenerator>();
		Assert.Equal("12", generator.ageText.text);
		Assert.Equal("1", generator.avatarIndexText.text);
	}

	[Fact]
	public void DialogueTypesTheLineThenTakesTheTypedAnswer()
	{
		Session.Fresh();
		Session.Game.dialogue.StartDialogue(25);
		Host.Run("wait 0.3");
		var typed = Session.Game.dialogue.contentParent.GetComponentInChildren<UnityEngine.UI.Text>().text;
		// After 0.3 seconds only the start of the line has been typed out: the speaker and a few
		// letters, not the full line.
		Assert.StartsWith("Commander\nSol", typed);
		Assert.NotEqual("Commander\nSoldier, ready for the briefing?", typed);
		Assert.Equal(31, Talk.Reply(25, "yes"));
	}

	[Fact]
	public void DeathShowsTheRipTextAndSpaceRestartsSceneZero()
	{
		Talk.Reply(25, "what");
		Host.Run("wait 3");
		var game = Session.Game;
		Assert.True(game.ripScreen.gameObject.activeSelf);
		Assert.Equal(game.GetLocString("rip_challenge"), game.ripScreen.text.text);
		Assert.Equal(1, game.deaths);
		Assert.Equal("rip_challenge", AudioControl.getInstance.music.clip.name);
		Host.Run("press Space");
		// Space on the rip screen builds a new GameController, a different instance, which shows
		// the start window.
		Assert.NotSame(game, Session.Game);
		Assert.True(Session.Game.startWindow.activeSelf);
	}

	[Fact]
	public void ASavedCheckpointContinuesInTheNextRunWithItsChapterTitle()
	{
		var log = Session.Fresh("click Continue", "wait 3", "screen");
		// With no save, Continue starts no between-screens fade.
		Assert.DoesNotContain("betweenScreens", log);
		Session.Game.checkPoint = CheckPoint.bar1;
		SaveLoad.getInstance.Save();
		Session.Game.ExitGame();
		log = Session.Again("click Continue", "wait 1.5", "screen");
		// Saving bar1 and exiting, then continuing in a new run over the same prefs, shows chapter
		// 3.
		Assert.Contains("chapter: Chapter 3", log);
		Assert.Equal(CheckPoint.bar1, Session.Game.checkPoint);
		Session.Game.checkPoint = CheckPoint.mitino;
		Session.Game.RIP(Session.Game.barLevel.gameObject, "rip_usual");
		log = Session.Run("wait 3", "press Space", "click Continue", "wait 1.5", "screen");
		// Dying at mitino and then pressing Space and Continue shows chapter 5, so the checkpoint
		// set before the death survives the restart.
		Assert.Contains("chapter: Chapter 5", log);
	}

	[Fact]
	public void CheckpointsNameTheirChapters()
	{
		Session.Fresh();
		// The chapter number for each CheckPoint in enum order, indexed by (int)c, so its order
		// must follow the enum; none maps to the empty string.
		var chapters = new[] { 0, 3, 5, 6, 8, 10, 11, 13, 15, 16, 17, 19 };
		foreach (CheckPoint c in Enum.GetValues(typeof(CheckPoint)))
		{
			Session.Game.checkPoint = c;
			Assert.Equal(c == CheckPoint.none ? "" : Session.Game.GetLocString("chapter_" + chapters[(int)c]), Session.Game.GetLoadedChapterName());
		}
	}

	[Fact]
	public void ANewGameWipesTheSaveOnlyAfterTenDeaths()
	{
		Session.Fresh();
		Session.Game.checkPoint = CheckPoint.mitino;
		Session.Game.deaths = 9;
		Host.Run("click New game");
		// Nine deaths keep the mitino checkpoint when New game is clicked; ten wipe it to none.
		Assert.Equal(CheckPoint.mitino, Session.Game.checkPoint);
		Session.Fresh();
		Session.Game.checkPoint = CheckPoint.mitino;
		Session.Game.deaths = 10;
		Host.Run("click New game");
		Assert.Equal(CheckPoint.none, Session.Game.checkPoint);
	}

	[Fact]
	public void EscapeTogglesPauseOutsideTheMenuAndFades()
	{
		Session.Fresh("click New game", "press Escape");
		Assert.True(Session.Game.pauseScreen.activeSelf);
		Host.Run("click Resume");
		Host.Run("wait 0.1");
		Assert.False(Session.Game.pauseScreen.activeSelf);
		// During a fade back to the start window Escape does not pause, and on the start menu
		// itself Escape quits.
		Session.Game.InvokeWithBetweenScreens("ShowStartWindow", "");
		Host.Run("press Escape");
		Assert.False(Session.Game.paused);
		Session.Fresh("press Escape");
		Assert.False(Session.Game.paused);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ExitQuitsAndWritesTheSave()
	{
		Session.Fresh("click New game", "click biography", "type " + Bio, "click Done", "wait 4", "press Escape", "click Exit");
		Assert.True(Engine.quit);
		// Exit writes the prefs file, and it holds the biography under the key bio.
		Assert.Contains("bio=" + Bio, File.ReadAllText(PlayerPrefs.file));
	}

	[Fact]
	public void HomeAndOResetTheAchievementsAndAskForTheStatsAgain()
	{
		// Ctrl+C unlocks ach_smart_move; Home+O then resets it and asks Steam for the stats again.
		var log = Session.Fresh("wait 1.5", "click New game", "hold LeftControl+C 0.1", "hold Home+O 0.1", "wait 0.1");
		Assert.Contains("Achievment 'ach_smart_move' unlocked!", log);
		Assert.Contains("Received stats and achievements from Steam", log);
		Steamworks.SteamUserStats.GetAchievement("ach_smart_move", out bool achieved);
		Assert.False(achieved);
	}
}
