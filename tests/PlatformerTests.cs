/*
 * Exercises the platformer minigame and the 2D Toolkit UI timing that runs beside it. Each test
 * opens the platformer from the start menu through Session.Fresh and then reaches into the live
 * scene through static helpers. Area is the platformer, Player is found through the first sniper's
 * player reference, and Level is the single child whose name starts with level. Because these
 * helpers read the scene again on each use, they follow a respawned player. Several tests set the
 * player's health to 1000 so that shots cannot end the run before counting is done.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformerTests
{
	static Platformer Area => Session.Game.platformerLevel;
	static PlayerController Player => Area.snipers[0].player.GetComponent<PlayerController>();
	static Transform Level => Area.transform.Cast<Transform>().Single(t => t.name.StartsWith("level"));
	/// <summary>
	/// Counts log lines that read exactly FUCK after trimming; the turret test uses this as its
	/// count of shots fired in one stretch of commands.
	/// </summary>
	static int Shots(string log) => log.Split('\n').Count(l => l.Trim() == "FUCK");


	[Fact]
	public void BothLevelsPlayTheRiderIsCarriedAndDeathRestartsTheLevel()
	{
		var log = Session.Fresh("wait 0.1", "click Platformer", "screen", "press Space", "hold D 0.6", "wait 0.3");
		Assert.Contains("platformer health: Health: 4", log);
		Assert.Equal("level 1", Level.name);
		Assert.Equal(Area.startPoint.position, Level.position);
		// Space and D land the player on the falling platform, which becomes its parent while the
		// Animator's onBoard flag is set; another 1.5 seconds of walking clears both.
		var platform = Level.Cast<Transform>().Single(t => t.name == "falling platform");
		Assert.Equal(platform, Player.transform.parent);
		Assert.True(platform.GetComponent<Animator>().bools["onBoard"]);
		Session.Run("hold D 1.5");
		Assert.Null(Player.transform.parent);
		Assert.False(platform.GetComponent<Animator>().bools["onBoard"]);

		Session.Run("click level 2");
		// Kept so the check after death can tell that a new PlayerController was spawned rather
		// than the old one revived.
		var first = Player;
		Assert.Equal("level 2", Level.name);
		Assert.True(Player.autoRun);
		// Every sniper must point at the new level's player, since the Player helper reaches it
		// through snipers[0].
		Assert.All(Area.snipers, s => Assert.Equal(Player.transform, s.player));
		// Level 2 runs on its own through autoRun, so eight seconds of waiting are enough to die;
		// the level name stays level 2 because death restarts the same level.
		log = Session.Run("wait 8", "screen");
		Assert.Contains("rip text: You died.", log);
		Assert.True(Session.Game.deaths >= 1);
		Assert.Equal("level 2", Level.name);
		Assert.True(Player.health > 0 && Player != first);
	}

	[Fact]
	public void UITimeRunsTheUIAnimatorWhileTimeIsStoppedAndATouchPrints()
	{
		Session.Fresh("wait 0.1");
		var go = new GameObject("ui");
		Add<UIManager>(go);
		// Two animators on one object share the same once-only clip; the UI one should advance on
		// tk2dUITime and the game one on scaled time.
		var ui = Add<tk2dUISpriteAnimator>(go);
		var game = Add<tk2dSpriteAnimator>(go);
		foreach (var a in new[] { ui, game })
		{
			a.clips.Add(new tk2dSpriteAnimationClip("spin", tk2dSpriteAnimationClip.WrapMode.Once));
			a.Play("spin");
		}
		try
		{
			// With timeScale at 0 the game animator cannot advance; the finally block restores 1
			// so later tests are not left with time stopped.
			Time.timeScale = 0;
			tk2dUITime.Init();
			Session.Run("wait 0.3");
			Assert.True(ui.IsPlaying("spin"));
			Session.Run("wait 0.3");
			// After 0.6 seconds of unscaled time the UI animator's clip has finished, while the
			// game animator is still playing.
			Assert.False(ui.IsPlaying("spin"));
			Assert.True(game.IsPlaying("spin"));
		}
		finally { Time.timeScale = 1; }
		var touch = new tk2dUITouch(new Touch { phase = TouchPhase.Moved, fingerId = 2, position = new Vector2(1, 2), deltaPosition = new Vector2(0.5f, 0), deltaTime = 0.02f });
		// The expected text lists phase, finger id, position, delta position and delta time in
		// that order, with vectors at two decimals.
		Assert.Equal("Moved,2,(1.00, 2.00),(0.50, 0.00),0.02", touch.ToString());
	}

	static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

	/// <summary>Stands for 2D Toolkit's UI manager, which updates the UI time every frame.</summary>
	class UIManager : MonoBehaviour
	{
		/// <summary>
		/// Without this component nothing advances tk2dUITime during the waits, so the UI animator
		/// would not move.
		/// </summary>
		void Update() => tk2dUITime.Update();
	}

	[Fact]
	public void TurretFiresBurstsThenReloadsReusingItsPoolAndFacesAway()
	{
		Session.Fresh("wait 0.1", "click Platformer", "click level 1");
		Player.health = 1000;
		var turret = Level.GetComponentInChildren<Turret>().transform;
		// Shots counted over windows of 3, 1.5 and 1.5 seconds give 3, 3 and 0: a burst, another
		// burst, then a reload pause.
		Assert.Equal(new[] { 3, 3, 0 }, new[] { "wait 3", "wait 1.5", "wait 1.5" }.Select(c => Shots(Session.Run(c))));
		var toPlayer = Player.transform.position - turret.position;
		// A negative dot product of the turret's right axis with the direction to the player means
		// the turret faces away from the player.
		Assert.True(turret.right.x * toPlayer.x + turret.right.y * toPlayer.y < 0);

		int bullets() => Engine.objects.Count(o => o.GetComponent<LineMove>() != null);
		int before = bullets();
		Assert.True(Shots(Session.Run("wait 40")) > 25);
		// After 40 seconds and more than 25 shots the number of LineMove bullets is unchanged, so
		// shots reuse pooled bullets instead of adding objects.
		Assert.Equal(before, bullets());
	}

	[Fact]
	public void SnipersFireEveryFireRateAtThePlayer()
	{
		Session.Fresh("wait 0.1", "click Platformer", "wait 0.1");
		Player.health = 1000;
		int shots() => Area.transform.Cast<Transform>().Count(t => t.name == "sniper bullet");
		// Two bullets exist right after the start; none are added by 4.5 seconds and two more by 5
		// seconds, which places the fire interval between those times.
		Assert.Equal(2, shots());
		Session.Run("wait 4.5");
		Assert.Equal(2, shots());
		Session.Run("wait 0.5");
		Assert.Equal(4, shots());
		foreach (var b in Area.transform.Cast<Transform>().Where(t => t.name == "sniper bullet").TakeLast(2))
			Assert.True(b.right.x * (Player.transform.position.x - b.position.x) > 0);
	}

	[Fact]
	public void TheBorderWrapStopsAtTheFiftiethCrossing()
	{
		Session.Fresh("wait 0.1", "click Platformer", "wait 0.1");
		Player.health = 1000;
		var p = Player.transform;
		for (int n = 1; n <= 50; n++)
		{
			// Moving the player to x 5.5 and running one empty frame wraps it to about -5 for
			// crossings 1 to 49; on the 50th it stays at 5.5.
			p.position = new Vector3(5.5f, p.position.y, p.position.z);
			Session.Run("");
			Assert.Equal(n < 50 ? -5 : 5.5f, p.position.x, 1);
		}
	}

	[Fact]
	public void UITimeIsCappedWhileTimeIsStoppedAndUnscaledOtherwise()
	{
		Session.Fresh("wait 0.1");
		try
		{
			Time.timeScale = 0;
			tk2dUITime.Init();
			Session.Run("wait 0.2");
			tk2dUITime.Update();
			// After 0.2 seconds with time stopped, the first UI delta is capped near 1/15 of a
			// second; later single frames read about 1/30 both at timeScale 0 and at 0.5, so the
			// UI clock ignores timeScale.
			Assert.Equal(1f / 15, tk2dUITime.deltaTime, 0.004f);
			Session.Run("");
			tk2dUITime.Update();
			Assert.Equal(1f / 30, tk2dUITime.deltaTime, 0.004f);
			Time.timeScale = 0.5f;
			Session.Run("");
			tk2dUITime.Update();
			Assert.Equal(1f / 30, tk2dUITime.deltaTime, 0.004f);
		}
		finally { Time.timeScale = 1; }
	}
}
