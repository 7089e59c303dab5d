// Stand-in for the Unity player's scene 0: Vladivostok, the bridge and San Francisco.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Makes a new object at x 0 and height y, with a w by h Box and a DamageZone; it starts
	/// inactive unless active is set, and only the water passes true.
	/// </summary>
	static GameObject Hurting(string name, Transform parent, float w, float h, float y = 0, bool active = false)
	{
		var go = Go(name, parent, 0, y, active);
		Box(go, w, h, true);
		Add<DamageZone>(go);
		return go;
	}

	/// <summary>
	/// Builds one leg as two marker objects, from (x0, y0) to (x1, y1), taking time seconds; sx
	/// becomes the x of scale, and every rightward leg below passes -1.
	/// </summary>
	static Waypoint Way(Transform parent, float x0, float y0, float x1, float y1, float time, float sx = 1) =>
		new Waypoint { startPoint = Go("from", parent, x0, y0).transform, finPoint = Go("to", parent, x1, y1).transform, time = time, scale = new Vector3(sx, 1, 1) };

	static void BuildVladivostokSanFran(Transform r)
	{
		// Each of the three areas gets its own root under r, built inactive; the vladivostok and
		// sanFran roots are kept on gc, and the bridge is reached through gc.bridge.
		gc.vladivostok = Go("vladivostok", r, active: false);
		var v = gc.vladivostok.transform;
		Floor(v, -10, 10);
		// Only this zone names a target, the dialogue's object.
		Zone("letter", v, 2, 2, "VolochaiLetter", target: gc.dialogue.gameObject);
		Zone("way out", v, 9, 1, "CompleteVladivostok", false);

		var bt = Go("bridge", r, active: false).transform;
		Solid("wall left", bt, -10.1f, 2.5f, 1, 6);
		Solid("riverbed", bt, 0, -5.5f, 30, 1);
		Hurting("water", bt, 30, 4, -3, true);
		var todd = Go("Todd", bt, -8.5f);
		Add<Rigidbody2D>(todd, b => b.constraints = RigidbodyConstraints2D.FreezeRotation);
		Box(todd, 0.6f, 1.2f, oy: 0.6f);
		var ground = Go("ground", bt, 0, -0.6f);
		ground.layer = Ground;
		// Block i sits at x -9 + 1.2i, so the 16 blocks run from -9 to 9 at the ground's height.
		var blocks = Enumerable.Range(0, 16).Select(i => Go("blue block " + i, bt, -9 + 1.2f * i, -0.6f)).ToArray();
		for (int i = 0; i < blocks.Length; i++)
		{
			Animated(blocks[i]);
			// Each block points to the next one, and the last gets null, so the blocks form one
			// chain in x order.
			Add<BlueBlock>(blocks[i], b => { b.block = blocks[i]; b.nextBlock = i + 1 < blocks.Length ? blocks[i + 1] : null; });
		}
		gc.bridge = Add<VladivostokBridge>(bt.gameObject, b =>
		{
			b.blueBlocks = blocks;
			// The collider spans x -9.6 to -4.8 (offset -7.2, width 4.8), under the first four
			// blocks at -9, -7.8, -6.6 and -5.4, where Todd stands at -8.5.
			b.coll = Add<BoxCollider2D>(ground, c => { c.offset = new Vector2(-7.2f, 0); c.size = new Vector2(4.8f, 1.2f); });
			b.todd = Add<ToddController>(todd, t => { t.animator = Animated(todd, "todd idle", "todd walk"); t.speed = 3; t.distance = 1.5f; });
		});

		var s = Go("sanFran", r, active: false).transform;
		Floor(s, -10, 10);
		Zone("gun", s, -4, 1, "PickupGun");
		Zone("sausage", s, 3, 1, "PickupSousage");
		Zone("bread", s, 6, 1, "PickupBread");
		// The helicopter starts at x 20, beyond the 9.4 where its waypoints begin, and sits under
		// its own parent object.
		var heli = Go("helicopter", Go("helicopter parent", s).transform, 20, 1.5f);
		heli.tag = "Enemy";
		Box(heli, 3, 2, true);
		var boss = Add<BossFightHelicopter>(Go("boss", s, active: false), b =>
		{
			b.health = 100;
			b.animator = Add<Animator>(b.gameObject);
			b.helicopter = Add<tk2dSprite>(heli, t => t.SetSprite("pose_boss_heli_01"));
			b.bossDestroyAnimator = Animated(Go("destroy", s, 0, 1.5f, false));
			b.hitReaction = Go("hit reaction", heli.transform, active: false);
			// The three explosions sit at x -1, 0 and 1 relative to the helicopter.
			b.explosions = Enumerable.Range(0, 3).Select(i => Go("explosion", heli.transform, i - 1, 0, false)).ToArray();
			b.cannon = Animated(Go("cannon", heli.transform, -1.2f, -1.25f, false));
			// Three shells, each a damaging object with damage 1 and a Rigidbody2D whose gravity
			// is off.
			b.shells = Enumerable.Range(0, 3).Select(i =>
			{
				var shell = Hurting("shell", s, 0.3f, 0.2f);
				return Add<Bullet>(shell, x => { x.damage = 1; x.rBody2D = Add<Rigidbody2D>(shell, rb => rb.gravityScale = 0); });
			}).ToArray();
			b.rocketToLaunch = Go("rocket up", s, active: false).transform;
			b.rocketToDrop = Hurting("rocket", s, 0.4f, 1).transform;
			b.rocketExplosions = Enumerable.Range(0, 3).Select(i => Go("rocket explosion", s, active: false)).ToArray();
			b.averageCracks = Enumerable.Range(0, 3).Select(i => Hurting("crack", s, 0.4f, 0.8f).transform).ToArray();
			b.hardCracks = Enumerable.Range(0, 6).Select(i => Hurting("hard crack", s, 0.4f, 0.8f).transform).ToArray();
			var w = Go("waypoints", s).transform;
			// A crossing is two 2-second legs through x 0 at height 1.5, from 9.4 to -9.4 for
			// left; the right-hand set mirrors it, with scale x -1.
			b.flyToLeftWaypoints = new[] { Way(w, 9.4f, 1.5f, 0, 1.5f, 2), Way(w, 0, 1.5f, -9.4f, 1.5f, 2) };
			b.flyToRightWaypoints = new[] { Way(w, -9.4f, 1.5f, 0, 1.5f, 2, -1), Way(w, 0, 1.5f, 9.4f, 1.5f, 2, -1) };
			// A rocket launch is a single 0.7-second leg that climbs from height 2 to 9 while
			// moving 3.4 in from the edge.
			b.launchRocketToLeft = new[] { Way(w, 9.4f, 2, 6, 9, 0.7f) };
			b.launchRocketToRight = new[] { Way(w, -9.4f, 2, -6, 9, 0.7f, -1) };
		});
		// Gives the helicopter's damage model the boss component.
		Add<HeliDamageModel>(heli, d => d.boss = boss);
		// The SanFran component on the area's root gets the boss and the Animator of an inactive
		// cutscene object.
		gc.sanFran = Add<SanFran>(s.gameObject, f => { f.cutsceneAnimator = Add<Animator>(Go("cutscene", s, active: false)); f.bossfight = boss; });
	}
}
