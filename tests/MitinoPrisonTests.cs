/*
 * Plays the Mitino and prison part from checkpoints through Session.From, which takes a checkpoint
 * name, a second name such as kate and commands, and checks logs, speech ids and which levels are
 * active. ToThug is the answer script, used both after the arrest and from the prison checkpoint,
 * that ends with the cellmate talk over and the prison component enabled. Tests branch from it to
 * sit the sentence out, beat the thug, or answer wrongly and die.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MitinoPrisonTests
{
	static readonly string[] ToThug = { "wait 2", "type no", "press Return", "wait 8", "type nothing", "press Return", "wait 4" };


	/// <summary>
	/// Re-read on every access, so after a new Session.From it gives that session's game rather
	/// than an earlier one.
	/// </summary>
	static GameController Game => Session.Game;


	[Fact]
	public void MitinoThePoliceThePrisonWaitedOutAndTheRoadBackToTheBar()
	{
		var log = Session.From("mitino", "kate", "screen", "hold D 2");
		// The companion passing through the police zone leaves the player in it.
		Game.companion.transform.position = Game.player.transform.position;
		Session.Run("wait 0.1");
		Game.companion.transform.position = new Vector3(0, 0, 0);
		// The 110-second wait sits the sentence out without fighting; the player then walks left
		// and presses E to leave.
		log += Session.Run(new[] { "wait 0.1", "press E", "wait 4" }.Concat(ToThug)
			.Concat(new[] { "wait 110", "screen", "hold A 4.5", "press E", "wait 3" }).ToArray());
		Assert.Contains("music: RADIOACTIVE RIVER", log);
		Assert.Contains("text: Policeman / You're under arrest. Anything to say?", log);
		Assert.Contains("text: Cellmate / New here? What did you bring?", log);
		Assert.Contains("text: Cellmate / Fine, sit quietly.", log);
		Assert.Contains("text: Cellmate / What are you looking at?", log);
		Assert.Contains("text: Policeman / Time's up, you're out.", log);
		Assert.Contains("player at (5.00, 0.00, -5.00) in mitino", log);
		Assert.Contains("music: WASTELAND", log);
		Assert.True(Game.runLevel.gameObject.activeSelf && !Game.mitino.activeSelf && !Game.prison.gameObject.activeSelf);
		Assert.Equal(Game.runLevel.transform, Game.companion.transform.parent);
		// A scale.x of -1 is FlipX true in the sprite stub, left by the walk with A.
		Assert.Equal(-1, Game.player.sprite.scale.x);
		// An 18-second walk left then reaches the bar2 checkpoint with speech 174 playing.
		Session.Run("hold A 18", "wait 1");
		Assert.Equal(CheckPoint.bar2, Game.checkPoint);
		Assert.Equal(174, Game.dialogue.npcSpeech.id);
	}

	[Fact]
	public void BarAfterMitinoTheBackRoomAndNewNewYorkOpens()
	{
		// Starts at bar2 with kate; the D hold and E press lead into podsobka and back, ending in
		// the bar with the map marks changed.
		var log = Session.From("bar2", "kate", "wait 10", "screen", "hold D 1.3", "press E", "wait 4", "screen");
		Assert.Contains("text: Barman / Come into the back room.", log);
		Assert.Contains("text: Barman / We can talk here.", log);
		Assert.Contains("text: Kate / What a dump.", log);
		Assert.Contains("in podsobka", log);
		Assert.Contains("text: Barman / Now head for New New York.", log);
		Assert.True(Game.barLevel.gameObject.activeSelf && !Game.podsobka.activeSelf);
		Assert.Equal(Game.barLevel.transform, Game.companion.transform.parent);
		Assert.False(Game.mitinoMark.activeSelf);
		Assert.True(Game.newNewYorkMark.activeSelf);
		// Jumps ahead without playing New New York; the walk left must then end on speech 253 and
		// swap the marks again.
		Game.StartRoadToBarFromNNY();
		Session.Run("hold A 18");
		Assert.Equal(253, Game.dialogue.npcSpeech.id);
		Assert.True(Game.skolkovoMark.activeSelf && !Game.newNewYorkMark.activeSelf);
		// Each other second name given to From at bar2 opens with its own speech id.
		foreach (var (prefix, line) in new[] { ("trap", 179), ("asian", 181) })
		{
			Session.From("bar2", prefix, "wait 10");
			Assert.Equal(line, Game.dialogue.npcSpeech.id);
		}
	}

	[Fact]
	public void PrisonTalkDeaths()
	{
		// A bribe answer right after arriving is the first prison death, with its own music; 'no'
		// then a sausage line is the second, which also unlocks ach_greben.
		Assert.Contains("music: rip_prison_1", Session.From("prison", "kate", "wait 2", "type a bribe", "press Return", "wait 6", "screen"));
		var log = Session.From("prison", "kate", "wait 2", "type no", "press Return", "wait 8", "type my sausage", "press Return", "wait 6", "screen");
		Assert.Contains("music: rip_prison_2", log);
		Assert.Contains("Achievment 'ach_greben' unlocked!", log);
	}

	[Fact]
	public void TheTimerAndThugPhrasesStartOnlyAfterTheCellmateTalk()
	{
		// Waiting 120 seconds before answering the cellmate leaves speech 114 open and the prison
		// component disabled, so the sentence clock has not started.
		Session.From("prison", "kate", "wait 2", "type no", "press Return", "wait 8", "wait 120");
		Assert.Equal(114, Game.dialogue.npcSpeech.id);
		Assert.False(Game.prison.enabled);
		Session.Run("type nothing", "press Return", "wait 4");
		Assert.True(Game.prison.enabled);
		Assert.Equal(117, Game.dialogue.npcSpeech.id);
		// After the answer, speech 117 holds through the first 10 seconds and one of the thug
		// phrases 118 or 119 follows within 5 more.
		Session.Run("wait 10");
		Assert.Equal(117, Game.dialogue.npcSpeech.id);
		Session.Run("wait 5");
		Assert.Contains(Game.dialogue.npcSpeech.id, new[] { 118, 119 });
	}

	[Fact]
	public void BeatingTheThugGivesOneSpeechThenListedQuestionsUntilTwoRightAnswers()
	{
		// After stepping right, five Return presses 0.6 seconds apart must together bring the
		// thug's health to 0.
		var log = Session.From("prison", "kate", ToThug.Concat(new[] { "hold D 0.3" })
			.Concat(Enumerable.Repeat(new[] { "press Return", "wait 0.6" }, 5).SelectMany(c => c)).ToArray());
		Assert.Equal(0, Game.prison.thug.health);
		Assert.Contains("Achievment 'ach_arestant' unlocked!", log);
		// Speech 139 is the single speech after the fight, before the questions begin.
		Assert.Equal(139, Game.dialogue.npcSpeech.id);
		var asked = new List<int>();
		foreach (var right in new[] { true, false, true })
		{
			// Waits at most 40 half-second steps until the field is writable and the id is 121 or
			// lower, so replies with higher ids are skipped.
			for (int i = 0; i < 40 && (Game.dialogue.inputField.readOnly || Game.dialogue.npcSpeech.id > 121); i++) Session.Run("wait 0.5");
			int id = Game.dialogue.npcSpeech.id;
			asked.Add(id);
			// For question 120 the right answer is 4 and the wrong one 6, and for 121 the reverse;
			// right, wrong, right reaches two right answers only on the third question.
			log = Session.Run("type " + ((id == 120) == right ? "4" : "6"), "press Return", "wait 3");
			// Before the second right answer the player stays in prison and each answer is
			// followed by a reply above 121.
			if (asked.Count < 3) Assert.True(Game.prison.gameObject.activeSelf && Game.dialogue.npcSpeech.id > 121);
		}
		Assert.All(asked, id => Assert.Contains(id, new[] { 120, 121 }));
		Assert.Equal(2, Game.prison.rightAnswers);
		Assert.Contains("Achievment 'ach_erudite' unlocked!", log);
		// Five more seconds bring the release line, with the player back in Mitino and the
		// companion shown.
		Assert.Contains("text: Policeman / Smart one. You're free.", Session.Run("wait 5", "screen"));
		Assert.True(Game.mitino.activeSelf && !Game.prison.gameObject.activeSelf);
		Assert.True(Game.companion.gameObject.activeSelf);
	}
}
