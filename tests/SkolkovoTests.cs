/*
 * Plays the Skolkovo robot fight, the four rooms and the car road to Vladivostok. Continue starts
 * from a saved checkpoint with the kate companion plus a one-second wait, and S is the live
 * Skolkovo controller. Drive is a small autopilot for the road: it issues one command per step and
 * stops when the level is disabled, the car is destroyed, a between-screens fade starts or its
 * condition holds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkolkovoTests
{
	static Skolkovo S => Session.Game.skolkovo;

	static string Continue(string checkpoint, params string[] commands) => Session.From(checkpoint, "kate", new[] { "wait 1" }.Concat(commands).ToArray());


	// Reads the obstacles ahead of the car: dodges to the other lane (or drives into it), jumps barriers.
	static string Drive(bool dodge, Func<bool> until, string key = "")
	{
		var log = "";
		var car = S.player;
		while (S.enabled && !S.destroyed && !Session.Game.isBetweenScreens && !until())
		{
			// An obstacle stays a candidate until its x plus 0.875 falls behind the car's x minus
			// 0.4; the nearest candidate by x is taken.
			var next = S.roadObjects.Select(o => o.GetComponent<RoadObject>().target).Where(t => t.transform.position.x + 0.875f > car.position.x - 0.4f).OrderBy(t => t.transform.position.x).FirstOrDefault();
			// An obstacle below y 2 is in the lower lane; barriers are told apart by their sprite
			// name.
			bool barrier = next?.CurrentSprite.name == "loc_road_barrier_01", low = next?.transform.position.y < 2;
			// The free distance from the car's front to the obstacle's near side, 99 when there is
			// none so nothing fires; e.g. a non-barrier at 5 with the car at 2 gives 5 - 0.75 - 2
			// - 0.4 = 1.85.
			float gap = next == null ? 99 : next.transform.position.x - (barrier ? 0.875f : 0.75f) - car.position.x - 0.4f;
			// With key '+D' each step also holds D, and the jump and lane commands are joined with
			// it.
			string c = key == "" ? "wait 0.01" : "hold D 0.01";
			// Jumps when closer than 0.65 to a barrier, or to any obstacle when dodge is false;
			// otherwise it moves up or down within the y limits of 2.1 and 1.7, away from the
			// obstacle's lane when dodging and into it when not.
			if ((barrier || !dodge) && gap > 0 && gap < 0.65f) c = "press Space" + key;
			else if (!barrier && gap < 6 && low == dodge && car.position.y < 2.1f) c = $"hold W{key} 0.3";
			else if (!barrier && gap < 6 && low != dodge && car.position.y > 1.7f) c = $"hold S{key} 0.3";
			log += Session.Run(c);
		}
		return log;
	}

	[Fact]
	public void TheRobotIsBeatenByKicksAndTheTableTalks()
	{
		var log = Continue("skolkovo", "wait 2", "type fight", "press Return", "wait 4", "screen");
		Assert.Contains("Halt! Will you fight or call the doctor?", log);
		var boss = S.bossFight;
		var p = Session.Game.player.transform;
		// True when an active minibot or bullet is ahead of the player by less than d on x, the
		// cue to jump instead of walking or punching.
		bool Near(float d) => boss.minibots.Concat(boss.bullets).Any(m => m.gameObject.activeSelf && m.transform.position.x - p.position.x is var x && x > 0 && x < d);
		while (p.position.x < 2.3f) Session.Run(Near(3.5f) ? "press Space" : "hold D 0.05");
		// Punches up to 20 times until the boss's health first drops.
		for (int h = boss.health, i = 0; i < 20 && boss.health == h; i++) Session.Run("press Return");
		Assert.True(boss.hitReaction.activeSelf);
		// Up to 300 steps: jump when something is within 3.5, wait when it is within 5, and punch
		// otherwise, until the boss's health reaches 0.
		for (int i = 0; i < 300 && boss.health > 0; i++)
			log += Session.Run(Near(3.5f) ? "press Space" : Near(5) ? "wait 0.05" : "press Return");
		log += Session.Run("wait 1.5", "hold A 5", "press E", "wait 3", "screen");
		Assert.Contains("Achievment 'ach_win_todder' unlocked!", log);
		// The beaten boss has its script disabled along with the polygon colliders on itself and
		// on its first child.
		Assert.False(boss.enabled || boss.GetComponent<PolygonCollider2D>().enabled || boss.transform.GetChild(0).GetComponent<PolygonCollider2D>().enabled);
		Assert.Contains("Nothing on the table.", log);
		Session.Run("hold D 6", "press E", "wait 5");
		Assert.True(S.skolkovoRooms.rooms[0].activeSelf);
	}

	[Fact]
	public void FourRoomsInTurnThenTheFinalAndTheRoad()
	{
		var log = Continue("skolkovo", "wait 2", "type doctor", "press Return", "wait 5", "hold D 4.4", "press E", "wait 5");
		Assert.Contains("Achievment 'ach_doctor_todder' unlocked!", log);
		Assert.False(S.bossFight.enabled || S.bossFight.GetComponent<PolygonCollider2D>().enabled);
		var k = S.skolkovoRooms;
		// Single throws unless exactly one of the four rooms is active.
		int Room() => Enumerable.Range(0, 4).Single(i => k.rooms[i].activeSelf);
		Assert.Equal(0, Room());
		Session.Run("hold D 4.9");
		Assert.Equal(1, Room());
		Session.Run("hold D 0.6", "wait 1.275");
		for (int i = 0; i < 7; i++) Session.Run("hold D 0.65", "wait 0.325");
		Assert.Equal(2, Room());
		Session.Run("wait 0.3", "hold D 4.6");
		Assert.Equal(3, Room());
		// The timed walk through room 1 keeps the player at full health, 4, by room 3.
		Assert.Equal(4, Session.Game.player.health);
		Session.Run("hold D 2.2", "wait 0.5", "press E", "wait 4", "type hi", "press Return", "wait 5");
		float x = k.leftLaser.transform.localPosition.x;
		// Typing hi presses the button but leaves the lasers moving; only hello stops them.
		Assert.True(k.buttonPressed.activeSelf && x > -7.5f && !k.lasersStopped);
		log = Session.Run("type hello", "press Return", "wait 4", "screen");
		Assert.Contains("Lasers off.", log);
		Assert.True(k.lasersStopped && !k.leftLaser.GetComponent<Collider2D>().enabled && !k.rightLaser.GetComponent<Collider2D>().enabled);
		x = k.leftLaser.transform.localPosition.x;
		Session.Run("wait 1");
		// Once stopped, the left laser has not moved after another second.
		Assert.Equal(x, k.leftLaser.transform.localPosition.x);
		log = Session.Run("hold D 3", "hold D 5");
		Assert.Contains("Achievment 'ach_laser_show' unlocked!", log);
		Assert.True(S.player.gameObject.activeInHierarchy && S.enabled);
		Assert.Equal(CheckPoint.skolkovoRoad, Session.Game.checkPoint);
	}

	[Fact]
	public void TheCarDrivesWithinBoundsPastAllObstaclesToVladivostok()
	{
		Continue("skolkovoRoad", "hold A+W 1");
		var car = S.player.position;
		// Holding A and W for a second drives the car into the top-left corner of its bounds, x
		// from -8.4 to -8 and y up to 2.8.
		Assert.True(car.x >= -8.4f && car.x < -8f && car.y > 2.5f && car.y <= 2.8f);
		Assert.Equal(150, S.roadObjects.Count);
		var log = Drive(true, () => false) + Session.Run("wait 2", "screen", "wait 4", "screen");
		Assert.False(S.destroyed);
		Assert.Contains("chapter: Chapter 17. Vladivostok", log);
		Assert.Contains("Vladivostok. There is a letter here.", log);
		Assert.Contains("Achievment 'ach_chickenmobile' unlocked!", log);
		Assert.Equal(CheckPoint.vladivostok, Session.Game.checkPoint);
	}

	[Fact]
	public void TheRoomsDoorStaysShutWhileTheRobotFights()
	{
		var log = Continue("skolkovo", "wait 2", "press Return", "wait 4", "screen", "hold D 6", "press E", "wait 5");
		Assert.Contains("Unclear. Attacking.", log);
		// Return with nothing typed is unclear, so the robot attacks, and E at the door does not
		// open the rooms while it fights.
		Assert.True(S.bossFight.enabled && S.skolkovo.activeSelf && !S.skolkovoRooms.gameObject.activeSelf);
	}

	[Fact]
	public void RoomTwoLaserGroupsTakeTurnsAndHurt()
	{
		Continue("skolkovo", "wait 2", "type doctor", "press Return", "wait 5", "hold D 4.4", "press E", "wait 5", "hold D 4.9");
		var k = S.skolkovoRooms;
		var groups = new[] { k.lasers1Room2, k.lasers2Room2, k.lasers3Room2 };
		var lit = new int[3];
		for (int i = 0; i < 3; i++)
		{
			Session.Run("wait 1");
			lit[i] = Array.FindIndex(groups, g => g.All(l => l.gameObject.activeSelf));
			// Each second exactly one group has any laser lit, with all of its lasers on; over
			// three seconds three different groups light up.
			Assert.Single(groups, g => g.Any(l => l.gameObject.activeSelf));
		}
		Assert.Equal(3, lit.Distinct().Count());
		Session.Run("hold D 0.9", "wait 3");
		// Walking into the room for three seconds costs health below the starting 4.
		Assert.True(Session.Game.player.health < 4);
	}

	[Fact]
	public void AJumpClearsABarrierButNotALaneObstacle()
	{
		Continue("skolkovoRoad");
		// The first obstacle whose sprite name ends in 01; a dodging drive until it is 2 behind
		// the car must not crash, and a drive without dodging then does.
		var first = S.roadObjects.First(o => o.GetComponent<RoadObject>().target.CurrentSprite.name.EndsWith("01")).GetComponent<RoadObject>().target.transform;
		Drive(true, () => first.position.x < S.player.position.x - 2);
		Assert.False(S.destroyed);
		Drive(false, () => false);
		Assert.True(S.destroyed);
		Assert.Equal("mobile death", S.playerAnimation.Sprite.CurrentSprite.name);
	}

	[Fact]
	public void ACrashIsCountedOnceAndKillsThreeSecondsLater()
	{
		Continue("skolkovoRoad");
		// Drives right while dodging until x 8.2, then holds D until a crash, which must happen
		// between 8.2 and 8.4.
		Drive(true, () => S.player.position.x >= 8.2f, "+D");
		while (!S.destroyed) Session.Run("hold D 0.01");
		float crash = Time.time;
		Assert.InRange(S.player.position.x, 8.2f, 8.4f);
		while (!Session.Game.ripScreen.gameObject.activeSelf) Session.Run("wait 0.01");
		// The rip screen appears three seconds after the crash, give or take 0.1.
		Assert.InRange(Time.time - crash, 2.9f, 3.1f);
		var log = Session.Run("wait 5", "screen");
		// Five more seconds still count one death, and the Vladivostok chapter never starts.
		Assert.Equal(1, Session.Game.deaths);
		Assert.Contains("rip text: You died.", log);
		Assert.DoesNotContain("Chapter 17", log);
	}
}
