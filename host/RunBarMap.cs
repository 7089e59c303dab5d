// Stand-in for the Unity player's scene 0: the run level, the bar.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	static void BuildRunBarMap(Transform r)
	{
		var run = Go("runLevel", r, active: false).transform;
		// The run level's floor spans -45 to 59.
		Floor(run, -45, 59);
		var lg = gc.runLevel = Add<LevelGenerator>(run.gameObject, g => g.startX = 7);
		// Seven road parts, "road part 0" to "road part 6", each with one tree at (2, 1) and one
		// car wreck at x -3.
		lg.roadParts = Enumerable.Range(0, 7).Select(i =>
		{
			var p = Go("road part " + i, run);
			return Add<RoadPart>(p, rp =>
			{
				rp.treesObjects = new[] { Add<tk2dSprite>(Go("tree", p.transform, 2, 1)) };
				rp.offRoadObjects = new[] { Add<tk2dSprite>(Go("car wreck", p.transform, -3)) };
			});
		}).ToArray();
		// Two thugs, numbered 1 and 2. Each has a parent holding an Animator and a zero-gravity
		// body, unlike the prison thug.
		lg.thugs = Enumerable.Range(1, 2).Select(i =>
		{
			var parent = Go($"thug {i} parent", run);
			Add<Animator>(parent);
			var go = Go($"thug {i}", parent.transform);
			go.tag = "Enemy";
			go.layer = Enemy;
			Add<Rigidbody2D>(go, b => { b.gravityScale = 0; b.constraints = RigidbodyConstraints2D.FreezeRotation; });
			Box(go, 0.6f, 1.2f, oy: 0.6f);
			return Add<Thug>(go, t => { t.animator = Animated(go, "idle", "walk"); t.speed = 1.5f; t.distance = 0.7f; t.health = 3; t.hitRate = 2; });
		}).ToArray();
		// The vault starts hidden at x -2. Its exit zone at the vault's own origin calls
		// HideVault; the door zone at x 0 calls ShowVault.
		lg.vault = Go("vault", run, -2, active: false);
		Zone("vault exit", lg.vault.transform, 0, 1, "HideVault");
		Zone("vault door", run, 0, 1, "ShowVault");
		Zone("bogdan", run, 13, 1.5f, "SpeakWithBogdanWasteland");
		var env = Go("enviroment", run, 0, 2).transform;
		Add<Enviroment>(env.gameObject, e =>
		{
			e.backgroundSprite = Animated(Go("background", env), "wasteland");
			e.backgroundSprite.Play();
			e.clouds = Add<tk2dTiledSprite>(Go("clouds", env, 0, 3));
			e.cloudsSpeed = 0.5f;
			e.rain = Add<tk2dTiledSprite>(Go("rain", env));
			e.rainSpeed = 2;
			e.rainTimer = 30;
		});

		var bar = Go("barLevel", r, active: false).transform;
		Floor(bar, -7, 7);
		var pub = gc.barLevel = Add<Pub>(bar.gameObject);
		pub.bogdan = Go("bogdan", bar, 4);
		Zone("bogdan zone", pub.bogdan.transform, 0, 1.5f, "SpeakWithBogdanBar");
		pub.companions = Go("companions", bar);
		// Builds a companion under pub.companions that starts disabled. Its clip names come from
		// prefix, and its enemy mask 1 << 9 is 512.
		CompanionController Mate(string prefix, float x)
		{
			var c = Go(prefix, pub.companions.transform, x);
			Add<Rigidbody2D>(c, b => b.constraints = RigidbodyConstraints2D.FreezeRotation);
			Box(c, 0.6f, 1.2f, oy: 0.6f);
			return Add<CompanionController>(c, cc =>
			{
				cc.enabled = false; cc.prefix = prefix; cc.speed = 3; cc.distance = 1; cc.fireRate = 1; cc.enemyMask = 1 << Enemy;
				cc.animator = Animated(c, prefix + " idle", prefix + " walk");
				cc.gun = Go("gun", c.transform, 0.4f, 0.7f).transform;
			});
		}
		pub.asian = Mate("asian", 2);
		pub.trap = Mate("trap", 3.5f);
		pub.kate = Mate("kate", 5);
		pub.thing = Go("thing", bar, 1, active: false);
		Zone("prince", bar, 6, 1.5f, "SpeakwithPrince");
		// Leaving the bar needs no E press.
		Zone("exit", bar, -6.5f, 1, "CompleteBar", false);
	}
}
