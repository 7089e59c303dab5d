/*
 * Checks the player's walking, jumping, punching, camera follow and health at the Mitino
 * checkpoint. ContinueAtMitino starts a run from that save and returns the live player, which the
 * tests then drive with Host.Run while reading sounds, positions and UI directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	static PlayerController ContinueAtMitino()
	{
		Session.From("mitino", "", "wait 1");
		return Session.Game.player;
	}

	[Fact]
	public void WalksToTheWallJumpsFromTheGroundPunchesAndTheCameraFollowsWithinBounds()
	{
		var player = ContinueAtMitino();
		var camera = Engine.objects.First(o => o.name == "Main Camera").transform;
		var sounds = AudioControl.getInstance.sounds.played;
		Host.Run("hold D 1");
		Assert.InRange(player.transform.localPosition.x, 2.5f, 3.5f);
		Assert.Equal(player.transform.position.x, camera.position.x, 3);
		Host.Run("hold D 3");
		// Three more seconds reach the wall near x 7.7, while the camera stops at x 3, the edge of
		// its bounds.
		Assert.InRange(player.transform.localPosition.x, 7.6f, 7.71f);
		Assert.Equal(3, camera.position.x);
		Assert.Contains(sounds, c => c.name == "footstep_2");
		Host.Run("press Space");
		Host.Run("wait 0.2");
		Assert.True(player.transform.localPosition.y > 0.3f);
		// This second Space press comes in mid-air, and only one jump sound plays, so the player
		// cannot jump again before landing.
		Host.Run("press Space");
		Host.Run("wait 1.5");
		Assert.InRange(player.transform.localPosition.y, -0.05f, 0.05f);
		Assert.Single(sounds, c => c.name == "jump");
		Host.Run("press Return");
		Assert.True(player.hitTrigger.gameObject.activeSelf);
		Assert.Contains(sounds, c => c.name.StartsWith("punch_"));
	}

	[Fact]
	public void AHitShrinksTheHealthBarBlinksAndTheLastOneKills()
	{
		var player = ContinueAtMitino();
		var game = Session.Game;
		// Two hits inside one blink leave health at 3 rather than 2, so a hit during the blink
		// does not count; the bar then measures 75 by 22.
		player.SendMessage("DecreaseHealth", 1f);
		player.SendMessage("DecreaseHealth", 1f);
		Host.Run("wait 0.15");
		Assert.Equal(3, player.health);
		Assert.Equal(new Vector2(75, 22), game.health.rectTransform.sizeDelta);
		Assert.Equal(Color.black, player.sprite.color);
		Host.Run("wait 1");
		Assert.Equal(Color.white, player.sprite.color);
		// Three more hits a second apart each land after the blink ends and take health from 3 to
		// 0, which hides the player and shows the usual rip text.
		for (int i = 0; i < 3; i++)
		{
			player.SendMessage("DecreaseHealth", 1f);
			Host.Run("wait 1");
		}
		Assert.False(player.gameObject.activeSelf);
		Assert.True(game.ripScreen.gameObject.activeSelf);
		Assert.Equal(game.GetLocString("rip_usual"), game.ripScreen.text.text);
		// This ordinary death must not unlock the bad ending achievement.
		Steamworks.SteamUserStats.GetAchievement("ach_bad_ending", out bool bad);
		Assert.False(bad);
	}
}
