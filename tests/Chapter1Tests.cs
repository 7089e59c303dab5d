/*
 * Drives the first chapter through scripted host commands (clicks, typed text, key presses and
 * holds, waits and screen dumps) and checks the returned log and the game objects afterwards.
 * FromNewGame puts the new-game, biography and briefing steps in front of any script, and Move is
 * the walking drill that starts with the 'yes' answer. Two tests skip the scripts and call
 * tutorial methods directly to pin down when counters and steps change.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class Chapter1Tests
{
	const string Bio = "I was born in a small town by the river and grew up reading old books about the world before the bombs fell, then I left home to find my own way.";
	/// <summary>
	/// Builds one script: the fixed new-game preamble first, then the given commands in their
	/// order.
	/// </summary>
	static string[] FromNewGame(params string[] more) => new[] { "click New game", "click biography", "type " + Bio, "click Done", "wait 11" }.Concat(more).ToArray();
	/// <summary>
	/// The hold durations decide where the player ends up, so changing them shifts the position
	/// that the commands appended after Move start from.
	/// </summary>
	static readonly string[] Move = { "type yes", "press Return", "wait 9", "hold D 2.5", "hold A 2", "wait 3", "hold A 1", "hold D 1.5", "wait 3", "hold A 1", "hold D 1", "wait 3" };

	[Fact]
	public void BriefingTypesItsTextThenOpensTheChallengeLevel()
	{
		// The 'screen' at 10 seconds is what puts the briefing text into the log; the state checks
		// below read the game after the 3 further seconds.
		var log = Session.Fresh("click New game", "click biography", "type " + Bio, "click Done", "wait 10", "screen", "wait 3");
		Assert.Contains("briefing text: Commander: / The world is in ruins. Make it to San Francisco.", log);
		var g = Session.Game;
		Assert.False(g.briefing.activeSelf);
		Assert.True(g.challengeLevel.activeSelf);
		Assert.Equal(g.challengeLevel.transform, g.player.transform.parent);
		Assert.InRange(g.player.transform.localPosition.x, -4, -3.8f);
	}

	[Fact]
	public void TutorialFromNewGameLeadsToTheRunLevel()
	{
		var log = Session.Fresh(FromNewGame(Move.Concat(new[] { "screen", "press Space", "wait 2.5", "press Space", "wait 2.5", "press Space", "wait 3",
			"hold D 0.5", "press Return", "wait 3", "screen", "hold D 1", "press E", "wait 2.5", "hold A 2.5", "press E", "wait 2.5", "hold D 1", "press E", "wait 3",
			"type abcd", "press Return", "wait 6", "screen" }).ToArray()));
		// Each line is only checked for presence anywhere in the log, so the order in which the
		// steps happened is not asserted.
		foreach (var line in new[] { "Now walk left across the middle.", "Jump with Space.", "Hit the roach with Return.", "Achievment 'ach_mortal_combat' unlocked!",
			"roach_death", "Use the items with E.", "Now type an answer.", "Fit for duty. Run to the bar.", "Achievment 'ach_hard_to_learn' unlocked!", "chapter: Chapter 2. The road to the bar" })
			Assert.Contains(line, log);
		Assert.True(Session.Game.runLevel.gameObject.activeSelf);
		Assert.False(Session.Game.challengeLevel.activeSelf);
		Assert.Equal(Session.Game.runLevel.transform, Session.Game.player.transform.parent);
	}

	[Fact]
	public void SkippingOn25RunsAtOnceAndAWrongAnswerDies()
	{
		// Speech 25 is the ready question (see DialogueTests); a skip answer to it reaches the run
		// level within 9 seconds without the tutorial.
		Session.Fresh(FromNewGame("type skip it", "press Return", "wait 9"));
		Assert.True(Session.Game.runLevel.gameObject.activeSelf);
		// A second fresh session shows that 'no' to the same question ends on the rip screen and
		// leaves the challenge level closed.
		var log = Session.Fresh(FromNewGame("type no", "press Return", "wait 6", "screen"));
		Assert.Contains("rip text: You were thrown out of the briefing.", log);
		Assert.False(Session.Game.challengeLevel.activeSelf);
	}

	[Fact]
	public void AStrayKeyKillsOnceAndAllowedKeysOrKeysDuringALineDoNot()
	{
		var log = Session.Fresh(FromNewGame("type yes", "press Return", "wait 7", "press E", "wait 2.5", "hold D 0.5", "screen", "hold S 0.5", "wait 4", "press S", "screen"));
		// The log echoes commands as '> command', so cutting at '> hold S' keeps only what
		// happened before the stray key, where no death may appear.
		var before = log.Substring(0, log.IndexOf("> hold S"));
		Assert.DoesNotContain("rip tutorial", before);
		// From the hold onward, the hold and the later press together must give exactly one death,
		// one ach_uneducable and deaths equal to 1.
		Assert.Single(Regex.Matches(log, "rip tutorial"));
		Assert.Single(Regex.Matches(log, "ach_uneducable"));
		Assert.Contains("rip text: Unteachable. You were discharged.", log);
		Assert.Equal(1, Session.Game.deaths);
	}

	[Fact]
	public void AStepChangesOneCallAfterItsCounterReachesZero()
	{
		Session.Fresh();
		var t = Session.Game.tutorial;
		// Sets the step by hand, skipping the scripted lead-up, so only the counter logic is under
		// test.
		t.step = TutorialSteps.jump;
		t.DecreaseJumps();
		t.DecreaseJumps();
		// Two calls bring jumpCount to 0 yet leave the step on jump with the roach hidden; only
		// the third call, made at zero, switches to hit, starts speech 221 and shows the roach.
		Assert.Equal((TutorialSteps.jump, 0, false), (t.step, t.jumpCount, t.roach.activeSelf));
		t.DecreaseJumps();
		Assert.Equal((TutorialSteps.hit, 221, true), (t.step, Session.Game.dialogue.npcSpeech.id, t.roach.activeSelf));
		t.StartUsing();
		t.DecreaseUseCount();
		t.DecreaseUseCount();
		// The same rule for using: two calls reach useCount 0 while still on use with item 2
		// showing; the third moves to type with speech 187 and hides every item.
		Assert.Equal((TutorialSteps.use, 0, true), (t.step, t.useCount, t.items[2].activeSelf));
		t.DecreaseUseCount();
		Assert.Equal((TutorialSteps.type, 187), (t.step, Session.Game.dialogue.npcSpeech.id));
		Assert.All(t.items, i => Assert.False(i.activeSelf));
	}

	[Fact]
	public void ECountsOncePerPressAndOnlyInsideTheItem()
	{
		Session.Fresh();
		var t = Session.Game.tutorial;
		// CompleteBriefing then StartUsing put the game straight into the use step, so the input
		// below only exercises E.
		Session.Game.CompleteBriefing();
		t.StartUsing();
		Host.Run("wait 3");
		Host.Run("hold D 2.5");
		// A one-second hold of E at the item counts as one use, leaving useCount 1 with items[1]
		// showing; the extra press at the same spot then changes nothing.
		Host.Run("hold E 1");
		Assert.Equal((1, true), (t.useCount, t.items[1].activeSelf));
		Host.Run("press E");
		Assert.Equal(1, t.useCount);
		Host.Run("wait 2.5");
		Host.Run("hold A 2.3");
		// After walking left, two presses reach 0 with the step still on use; a second counted
		// press would have been a third decrement and moved the step on.
		Host.Run("press E");
		Host.Run("press E");
		Assert.Equal((0, TutorialSteps.use), (t.useCount, t.step));
	}
}
