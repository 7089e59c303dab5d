/*
 * Tests that drive the game through Session from a saved checkpoint or a fresh start, feed it
 * scripted input commands, and check both the returned log text and the live GameController state.
 * Session keeps one running game across calls, so each Session.Run continues from where the last
 * call stopped and the order of calls inside a test matters. The tests cover the Vladivostok
 * bridge, the San Francisco helicopter fight, the sausage minigame, the final scenes and the
 * credits.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class VladivostokSanFranTests
{
	/// <summary>
	/// Every test that loads a checkpoint uses the same second argument, "kate"; the commands run
	/// right after the checkpoint loads.
	/// </summary>
	static string From(string checkPoint, params string[] commands) => Session.From(checkPoint, "kate", commands);

	/// <summary>
	/// Read again on every access, so after a restart it returns the new controller, which the
	/// restart test depends on.
	/// </summary>
	static GameController Game => Session.Game;
	static BossFightHelicopter Boss => Game.sanFran.bossfight;
	/// <summary>
	/// Counts only the active blue blocks, so blocks hidden when a screen restarts are not counted.
	/// </summary>
	static int Shown => Game.bridge.blueBlocks.Count(b => b.activeSelf);


	// A bridge screen: to block 3's end, then E and a step a block; Volochai asks after block 12.
	static string[] Crossing(int reveals, string answer = null) => new[] { "wait 0.8", "hold D 0.9" }.Concat(Enumerable.Range(0, reveals).SelectMany(i =>
		(i > 0 ? new[] { "hold D 0.4" } : new string[0]).Concat(answer != null && i == 9 ? new[] { "wait 4", "type " + answer, "press Return", "wait 3", "screen", "hold D 0.4" } : new string[0])
		.Concat(new[] { "press E", "wait 1.1" }))).ToArray();

	[Fact]
	public void VladivostokTheLetterAndTenBridgeScreensToSanFrancisco()
	{
		// The opening crossing is the first of ten bridge screens.
		var log = From("vladivostok", new[] { "wait 3", "hold D 1.3", "press E", "wait 4", "screen", "hold D 2.3" }.Concat(Crossing(11)).ToArray());
		Assert.Contains("text: System / Vladivostok. There is a letter here.", log);
		Assert.Contains("text: System / Volochai's letter: meet me on the bridge.", log);
		var screen = Crossing(11);
		// A crossing holds 2 lead-in commands, 2 for the first reveal and 3 for each later one, so
		// Take(19) runs 2 + 2 + 5 × 3, which is six reveals, and stops mid-screen to check that
		// Todd trails at most 2 units behind the player.
		log = Session.Run(screen.Take(19).ToArray());
		Assert.InRange(Game.bridge.todd.transform.position.x, Game.player.transform.position.x - 2, Game.player.transform.position.x);
		// Finishes that screen with the remaining 15 commands, then runs 8 more: seven plain ones
		// and a last one where "42" is typed before its tenth reveal, making ten screens in all.
		log += Session.Run(screen.Skip(19).Concat(Enumerable.Range(0, 8).SelectMany(i => i < 7 ? Crossing(11) : Crossing(11, "42"))).Concat(new[] { "wait 1.5", "screen", "wait 1", "screen" }).ToArray());
		Assert.Contains("text: Volochai / Right. Go on.", log);
		Assert.Contains("chapter: Chapter 19. San Francisco", log);
		Assert.Contains("Achievment 'ach_reach_sanfran' unlocked!", log);
		Assert.Equal(CheckPoint.sanfran, Game.checkPoint);
	}

	[Fact]
	public void BridgeRevealsOneBlockBeyondTheLastAndRestartsEachScreen()
	{
		From("vladivostok", "wait 3", "hold D 3.6", "wait 0.8", "press E", "wait 1.1");
		Assert.Equal(4, Shown);
		// The second E press comes without moving, so the count goes from 4 to 5, not 6.
		Session.Run("hold D 0.9", "press E", "press E", "wait 1.1");
		Assert.Equal(5, Shown);
		Assert.Equal(6f, Game.bridge.coll.size.x, 3);
		Session.Run("press E", "wait 1.1");
		Assert.Equal(5, Shown);
		// Skip(4) drops the lead-in and first reveal and plays out the rest of a screen. The next
		// screen then starts again at 4 blocks with the player at local x = -8.
		Session.Run(Crossing(11).Skip(4).ToArray());
		Assert.Equal(4, Shown);
		Assert.Equal(-8, Game.player.transform.localPosition.x);
		// Starts the bridge directly so that the wrong answer, 7, is typed on a fresh run of
		// screens.
		Game.bridge.StartBridge(1);
		var log = Session.Run(Crossing(9).Concat(new[] { "wait 4", "type 7", "press Return", "wait 4", "screen" }).ToArray());
		Assert.Contains("text: Volochai / The answer to the great question?", log);
		Assert.Contains("rip text: Volochai threw you off the bridge.", log);
		Assert.False(Game.bridge.gameObject.activeSelf);
	}

	[Fact]
	public void HelicopterBeatenWithTheGunThenTheCompanionsLastTalk()
	{
		// With the gun: jumps shells, steps from cracks and rockets, keeps off the helicopter's path, shoots.
		var log = From("sanfran", "hold D 1.3", "press E");
		var p = Game.player;
		float lastX = 0;
		// Capped at 3000 steps and ends as soon as either side's health reaches 0.
		for (int n = 0; n < 3000 && Boss.health > 0 && p.health > 0; n++)
		{
			// hv is the helicopter's x movement since the last step. The target is 2.5 units on
			// the side it is leaving: moving right gives -2.5.
			float px = p.transform.position.x, hx = Boss.helicopter.transform.position.x, hv = hx - lastX, target = -Math.Sign(hv) * 2.5f;
			bool grounded = p.transform.position.y < 0.05f;
			lastX = hx;
			// A shell is approaching when its offset and its speed have opposite signs. For
			// example, offset +3 with speed -1 gives -3. Min gives the nearest distance, or 99
			// when no shell is approaching.
			float shell = Boss.shells.Where(s => s.gameObject.activeSelf && (s.transform.position.x - px) * s.speed < 0).Select(s => Math.Abs(s.transform.position.x - px)).DefaultIfEmpty(99).Min();
			// The first active crack or rocket within 1.2 units of the player, or NaN when there
			// is none.
			float drop = Boss.averageCracks.Concat(Boss.hardCracks).Append(Boss.rocketToDrop).Where(t => t.gameObject.activeSelf && Math.Abs(t.position.x - px) < 1.2f).Select(t => t.position.x).FirstOrDefault(float.NaN);
			// Checks in this order: jump a shell within 5.5 when grounded, wait while one is
			// within 9.5 or while airborne, step away from a drop unless at the ±9 edge, move
			// toward the target while the helicopter is moving and within |x| < 8, turn to face
			// the helicopter, and otherwise fire.
			log += Session.Run(shell < 5.5f && grounded ? "press Space" : shell < 9.5f || !grounded ? "wait 0.03"
				: !float.IsNaN(drop) ? ((drop < px ? px < 9 : px < -9) ? "hold D 0.1" : "hold A 0.1")
				: Math.Abs(hv) > 0.05f && Math.Abs(hx) < 8 && Math.Abs(px - target) > 0.4f ? (px < target ? "hold D 0.1" : "hold A 0.1")
				: (p.sprite.scale.x > 0) != (hx > px) ? (hx > px ? "press D" : "press A") : "press Return");
		}
		Assert.True(Game.sanFran.cutsceneAnimator.gameObject.activeSelf);
		Assert.Contains("start phase1", log);
		Assert.Contains("start phase2", log);
		Assert.Contains("start phase3", log);
		log += Session.Run("wait 3", "screen");
		// Both unlocks must appear on consecutive log lines.
		Assert.Contains("Achievment 'ach_classic' unlocked!\nAchievment 'ach_boxer' unlocked!", log);
		Assert.Contains("revolver_shot", log);
		Assert.Equal("pose_boss_heli_03", Boss.helicopter.CurrentSprite.name);
		Assert.False(Boss.helicopter.gameObject.activeSelf || Boss.bossDestroyAnimator.gameObject.activeSelf);
		float x = Game.player.transform.position.x;
		// Holds A for the distance to x = -7 divided by 3. From x = 2 that is "hold A 3.00".
		Session.Run($"hold A {(x + 7) / 3:0.00}", "press E");
		Assert.Equal("character 05", Game.dialogue.npcAvatar.sprite.name);
		log = Session.Run("wait 3", "screen");
		Assert.Contains("text: Companion / Farewell.", log);
		Assert.Contains("music: sad_piano", log);
	}

	[Fact]
	public void HelicopterPhaseFollowsHealthAndItsAttacksHurt()
	{
		var log = From("sanfran", "wait 16");
		Assert.Contains("phase1 100", log);
		Assert.True(Game.player.health < 4);
		// Health is set directly, and the next phase switch logs the value it saw.
		Boss.health = 50;
		Assert.Contains("phase2 50", Session.Run("wait 6"));
		Boss.health = 67;
		// Each preset health plus one ApplyDamage call decides the sprite asserted next.
		Boss.helicopter.SendMessage("ApplyDamage", 1f);
		Assert.Equal("pose_boss_heli_02", Boss.helicopter.CurrentSprite.name);
		Session.Run("wait 2");
		Boss.health = 34;
		Boss.helicopter.SendMessage("ApplyDamage", 1f);
		Assert.Equal("pose_boss_heli_03", Boss.helicopter.CurrentSprite.name);
		Assert.Contains("start phase3", Session.Run("wait 10"));
	}

	[Fact]
	public void PickupsAfterTheTalkCountOnceThenTheSausageGameIsWon()
	{
		From("sanfran", "wait 1");
		Boss.health = 0;
		var log = Session.Run("hold D 3.7", "press E", "wait 2", "hold A 3.1", "press E", "wait 3", "hold D 3.3", "press E", "wait 3", "press E", "wait 3", "screen",
			"hold D 1", "press E", "wait 1.5", "screen", "wait 4", "screen");
		// The pickup messages must come right after the farewell and appear only once.
		Assert.Contains("text: Companion / Farewell.\n  text: System / Сосиска поднята.\n  text: System / Mash E to eat the sausage.\n", log);
		Assert.Contains("chapter: Chapter 20. The sausage", log);
		// Fourteen presses are enough to win. Without mashing, the sausage sinks, as the next test
		// shows.
		log = Session.Run(Enumerable.Repeat("press E", 14).Concat(new[] { "wait 4", "screen" }).ToArray());
		Assert.Contains("Achievment 'ach_mlg' unlocked!", log);
		Assert.Contains("final caption: The van", log);
	}

	[Fact]
	public void SausageSinksWithoutMashing()
	{
		From("sanfran", "wait 1");
		Game.StartSousageGame();
		Assert.Contains("rip text: The sausage sank, and you with it.", Session.Run("wait 12", "screen"));
	}

	[Fact]
	public void FinalStepsThenCreditsAndRestart()
	{
		Session.Fresh("wait 1");
		Game.Final();
		var log = Session.Run("press Space", "wait 0.5", "screen", "wait 3", "screen");
		Assert.Contains("final text: You drove off in the van into the sunset.\n  final caption: The van", log);
		Assert.Contains("music: furgon", log);
		Assert.Equal("furgon", Game.final.screen.sprite.name);
		log = Session.Run("press Return", "wait 3", "screen", "click final", "screen");
		Assert.Contains("final caption: Epilogue", log);
		Assert.Contains("music: sad_piano", log);
		Assert.Contains("credits text: Credits\nmusic: Telrador - Mad 1", log);
		// Holding Space past three seconds on the credits reloads the game, so Game becomes a new
		// controller.
		var old = Game;
		Session.Run("hold Space 3.2", "wait 1");
		Assert.NotSame(old, Game);
		Assert.True(Game.startWindow.activeSelf);
	}

	[Fact]
	public void CreditsFadeInAndCloseAfterSpaceHeldOverThreeSeconds()
	{
		var log = Session.Fresh("click Credits", "wait 1");
		// One second in, the credits text is partly faded in.
		Assert.InRange(Game.credits.text.color.a, 0.3f, 0.7f);
		// Two separate 2-second holds do not add up, so the credits stay open until a single hold
		// of 3.2 seconds.
		log = Session.Run("wait 5", "screen", "hold Space 2", "wait 0.5", "hold Space 2");
		Assert.Contains("credits text: Game design", log);
		Assert.True(Game.credits.gameObject.activeSelf);
		Session.Run("hold Space 3.2");
		Assert.False(Game.credits.gameObject.activeSelf);
		Assert.True(Game.startWindow.activeSelf);
	}
}
