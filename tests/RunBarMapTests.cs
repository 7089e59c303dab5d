/*
 * Covers the run between places, the bar's questions and the map that picks the next road. Bar
 * continues from the bar1 save with no companion, waits, and then types each answer of a list
 * separated by | followed by Return and an eight-second wait. Companion builds on Bar by answering
 * yes after a chosen prefix and walking out into the run. Run is the live level generator, read
 * again on each use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunBarMapTests
{
	static GameController Game => Session.Game;
	static LevelGenerator Run => Game.runLevel;
	/// <summary>
	/// Thirty-six pairs of Return and half a second, flattened into one list, give 18 seconds of
	/// punching.
	/// </summary>
	static string[] Punches => Enumerable.Repeat(new[] { "press Return", "wait 0.5" }, 36).SelectMany(p => p).ToArray();

	static string Bar(string answers, params string[] commands)
	{
		// Example: 'asian|yes' becomes wait 3, type asian, Return, wait 8, type yes, Return, wait
		// 8, followed by the extra commands.
		return Session.From("bar1", "", new[] { "wait 3" }.Concat(answers.Split('|').SelectMany(a => new[] { "type " + a, "press Return", "wait 8" })).Concat(commands).ToArray());
	}

	static string Companion(string prefix, params string[] commands) =>
		Bar(prefix + "|yes", new[] { "hold A 1.7", "wait 6" }.Concat(commands).ToArray());

	[Fact]
	public void TheRunFromTheChallengeMeetsBogdanAndThugsAndEndsInTheBar()
	{
		// A 140-letter biography fills the character count; after skip and the talk with Bogdan,
		// no is answered, and then 18 seconds of punching and 15 seconds of walking right carry
		// the run into the bar.
		var log = Session.Fresh(new[] { "click New game", "click biography", "type " + new string('a', 140), "click Done", "wait 12", "type skip", "press Return", "wait 12",
			"hold D 2", "press E", "wait 4", "type no", "press Return", "wait 3" }.Concat(Punches).Concat(new[] { "hold D 15", "wait 3", "screen" }).ToArray());
		Assert.Contains("text: Bogdan / As you wish.", log);
		Assert.Contains("gopnik_death_", log);
		// Health from 1 to 3 shows that the thugs landed hits but did not kill.
		Assert.InRange(Game.player.health, 1, 3);
		Assert.Contains("text: Barman / Welcome to the bar.", log);
		Assert.True(Game.barLevel.gameObject.activeSelf && !Run.gameObject.activeSelf);
		Assert.Equal(CheckPoint.bar1, Game.checkPoint);
	}

	[Theory]
	[InlineData("asian")]
	[InlineData("trap")]
	[InlineData("kate")]
	public void EachCompanionIsPickedFollowsInTheBarAndJoinsOutside(string prefix)
	{
		Bar(prefix + "|yes", "hold A 1.7");
		// Reads the Pub field named like the prefix by reflection, so each InlineData value must
		// match a field name on Pub.
		var mate = (CompanionController)typeof(Pub).GetField(prefix).GetValue(Game.barLevel);
		Assert.Equal(prefix, Game.companionPrefix);
		Assert.True(mate.enabled && mate.transform.localPosition.x < 0);
		Steamworks.SteamUserStats.GetAchievement("ach_complete_" + prefix, out bool done);
		Assert.True(done);
		Assert.Equal(prefix, Game.companion.prefix);
		// Once outside, the companion is reparented under the run level.
		Assert.Same(Run.transform, Game.companion.transform.parent);
	}

	[Theory]
	[InlineData("your mama", "rip_barmen_mamka")]
	[InlineData("the merchant", "rip_merchant")]
	[InlineData("asian|no", "rip_bar_asian")]
	[InlineData("trap|you trap", "rip_bar_trap_1")]
	public void WrongAnswersInTheBarDie(string answers, string rip)
	{
		// Each wrong answer plays music named after its rip key and replaces the bar with the rip
		// screen.
		var log = Bar(answers, "screen");
		Assert.Contains("music: " + rip, log);
		Assert.True(Game.ripScreen.gameObject.activeSelf);
		Assert.False(Game.barLevel.gameObject.activeSelf);
	}

	[Fact]
	public void TheMapShowsTheOpenedMarkAndItStartsTheRoadToMitino()
	{
		// On the map only the Mitino mark responds; clicking the New New York mark logs that it
		// has no button.
		var log = Companion("asian", "hold A 3.5", "screen", "click newNewYorkMark", "click mitinoMark", "wait 1.5", "screen", "wait 3",
			"hold D 2", "wait 6", "hold D 3", "wait 6", "hold D 12", "screen");
		Assert.Contains("mitinoMark label: Chapter 4. The road to Mitino", log);
		Assert.DoesNotContain("Chapter 9", log);
		Assert.Contains("no button newNewYorkMark", log);
		// Splitting on gopnik_death_ gives more than three parts only if at least three thugs died
		// on the road.
		Assert.True(log.Split("gopnik_death_").Length > 3);
		Assert.Contains("chapter: Chapter 4. The road to Mitino", log);
		Assert.True(Game.mitino.activeSelf && !Game.map.activeSelf);
		Assert.Equal(CheckPoint.mitino, Game.checkPoint);
	}

	[Fact]
	public void TheCompanionFollowsTurnsAndShootsTheThugsThatChaseIt()
	{
		var log = Companion("trap", "screen", "hold A 1", "wait 1");
		var c = Game.companion;
		Assert.Contains("plasma_shot_1", log);
		Assert.Contains("gopnik_death_", log);
		Assert.Contains("thug 1", log);
		Assert.All(Run.thugs, t => Assert.Equal("Crate", t.tag));
		// The first thug is more than 3.8 to the right, and the companion is turned 180 degrees
		// about y to face it.
		Assert.True(Run.thugs[0].transform.localPosition.x > 3.8f);
		Assert.Equal(180, c.transform.localEulerAngles.y, 1);
		Assert.Contains(Engine.objects, o => o.name == "trap companion bullet" && o.transform.parent == null);
		// The companion keeps between 0 and 1.1 to the right of the player.
		Assert.InRange(c.transform.position.x - Game.player.transform.position.x, 0, 1.1f);
	}

	[Fact]
	public void CloudsFollowTheBackgroundAndScrollAndRainComesAndGoes()
	{
		Companion("kate");
		var env = Run.GetComponentInChildren<Enviroment>();
		float x = env.clouds.dimensions.x;
		// Fifty five-second waits sample the rain height over 250 seconds; the check needs rain at
		// first, a later zero, and rain again after that zero.
		var rain = Enumerable.Range(0, 50).Select(_ => { Host.Run("wait 5"); return env.rain.dimensions.y; }).ToList();
		Assert.Equal("wasteland_clouds", env.clouds.CurrentSprite.name);
		Assert.True(env.clouds.dimensions.x > x);
		int dry = rain.IndexOf(0);
		Assert.True(rain[0] > 0 && dry > 0 && rain.Skip(dry).Any(y => y > 0));
	}

	[Theory]
	[InlineData(GoingTo.toBarFromChallenge, "D", "barLevel")]
	[InlineData(GoingTo.toMitino, "D", "mitino")]
	[InlineData(GoingTo.toBarFromMitino, "A", "barLevel")]
	[InlineData(GoingTo.toNNY, "D", "newNewYork")]
	[InlineData(GoingTo.toBarFromNNY, "A", "barLevel")]
	[InlineData(GoingTo.toSkolkovo, "D", "skolkovo")]
	public void EachRoadArrivesOnlyAfterItsLengthInItsDirection(GoingTo goingTo, string key, string place)
	{
		Session.Fresh();
		// Deactivates each thug's parent so no fight interrupts the timed walk.
		foreach (var t in Run.thugs) t.transform.parent.gameObject.SetActive(false);
		// A road of length 50 in the given direction; one second the other way, then 17.3 seconds
		// forward still leave the run active, and half a second more ends it, so arrival depends
		// on distance covered in that direction.
		Run.StartGeneratingToBar(key == "A" ? MoveDirection.toLeft : MoveDirection.toRight, 50, goingTo);
		Host.Run("hold " + (key == "A" ? "D" : "A") + " 1");
		Host.Run("hold " + key + " 17.3");
		Assert.True(Run.gameObject.activeSelf);
		Host.Run("hold " + key + " 0.5");
		Assert.False(Run.gameObject.activeSelf);
		Assert.True(Scene.root.transform.Cast<Transform>().First(t => t.name == place).gameObject.activeSelf);
	}

	[Fact]
	public void ThePubRoadHasNoJumpTheVaultAndOpensTheMapOnce()
	{
		Session.Fresh();
		foreach (var t in Run.thugs) t.transform.parent.gameObject.SetActive(false);
		Game.CompleteBar();
		Host.Run("press Space");
		Host.Run("wait 0.3");
		// CompleteBar starts the pub road, where Space does not jump: 0.3 seconds later the player
		// is still at height 0.
		Assert.Equal(0, Game.player.transform.localPosition.y, 2);
		Host.Run("hold A 2.2");
		Host.Run("press E");
		Assert.True(Run.vault.activeSelf);
		Assert.Equal(287, Game.dialogue.npcSpeech.id);
		Host.Run("wait 3");
		Host.Run("press E");
		Assert.False(Run.vault.activeSelf);
		Assert.Equal(-2, Game.player.transform.localPosition.x, 1);
		Host.Run("hold A 0.2");
		Assert.False(Game.map.activeSelf);
		Host.Run("hold A 0.2");
		// The map opens after 0.4 seconds of walking left, and once closed by hand it does not
		// open again on further walking.
		Assert.True(Game.map.activeSelf);
		Game.map.SetActive(false);
		Host.Run("hold A 1");
		Assert.False(Game.map.activeSelf);
	}

	[Fact]
	public void TheMapShowsOnlyTheMarksTheStoryOpened()
	{
		// From bar3 only the Skolkovo mark is labelled, and clicking it starts the run under its
		// chapter title.
		var log = Session.From("bar3", "kate", "wait 8", "hold A 1.7", "wait 6", "hold A 3.5", "screen", "click skolkovoMark", "wait 1.5", "screen");
		Assert.Contains("skolkovoMark label: Chapter 14. The road to Skolkovo", log);
		Assert.DoesNotContain("mitinoMark label", log);
		Assert.Contains("chapter: Chapter 14. The road to Skolkovo", log);
		Assert.True(Run.gameObject.activeSelf && !Game.map.activeSelf);
	}
}
