// Stand-in for the Unity player's scene 0: the platformer test level.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	static void BuildPlatformer(Transform r)
	{
		// The platformer root starts inactive and sits at y -30, away from the other areas near y
		// 0.
		var go = Go("platformerLevel", r, 0, -30, false);
		var p = gc.platformerLevel = Add<Platformer>(go);
		p.startPoint = Go("startPoint", go.transform).transform;
		p.health = Label("platformer health", go.transform);
		// One inactive turret-bullet template under prefabs is shared by both level prefabs and by
		// every turret in them.
		var bullet = Go("turret bullet", prefabs.transform, active: false);
		Box(bullet, 0.2f, 0.1f, true);
		Add<LineMove>(bullet, m => { m.speed = 5; m.lifeTime = 3; });
		Add<DamageZone>(bullet);
		// The two level prefabs differ only in autoRun: false for level 1, true for level 2.
		p.platformerLevels = new[] { PlatformerLevel("level 1", bullet, false), PlatformerLevel("level 2", bullet, true) };
		var shot = BulletPrefab("sniper bullet");
		Add<DamageZone>(shot);
		// Two snipers stand at x -9 and 9, each with fire rate 5, a gun child at (0.4, 0.6) and
		// the shared sniper shot prefab.
		p.snipers = new[] { -9f, 9f }.Select(x =>
		{
			var s = Go("sniper", go.transform, x);
			return Add<ShootingEnemy>(s, e => { e.fireRate = 5; e.gun = Go("gun", s.transform, 0.4f, 0.6f).transform; e.projectilePrefab = shot; });
		}).ToArray();
	}

	/// <summary>A level prefab: floor from -6 to 6, its player, a falling platform, a turret, the border wrap at ±5.</summary>
	static GameObject PlatformerLevel(string name, GameObject bullet, bool autoRun)
	{
		// Each level is built under the inactive prefabs root, so it is a template and not part of
		// the scene tree.
		var l = Go(name, prefabs.transform, active: false);
		Floor(l.transform, -6, 6);
		var pl = Go("player", l.transform, -4);
		pl.tag = "Player";
		Add<Rigidbody2D>(pl, b => b.constraints = RigidbodyConstraints2D.FreezeRotation);
		Box(pl, 0.6f, 1.2f, oy: 0.6f);
		var p = Add<PlayerController>(pl, c => { c.health = 4; c.jumpForce = 300; c.moveSpeed = 3; c.maxJumpTime = 0.5f; c.fireRate = 0.5f; c.autoRun = autoRun; });
		// Adds a thin disabled box on the player. Against the 0.6×1.2 body, which spans y 0 to
		// 1.2, the bottom edge covers y -0.05 to 0.01, the top covers 1.19 to 1.25, and the side
		// edges sit 0.32 out from the centre.
		BoxCollider2D Edge(float x, float y, float w, float h)
		{
			var e = Box(Go("edge", pl.transform, x, y), w, h);
			e.enabled = false;
			return e;
		}
		p.bottomCollider = Edge(0, -0.02f, 0.5f, 0.06f);
		p.topCollider = Edge(0, 1.22f, 0.5f, 0.06f);
		p.leftCollider = Edge(-0.32f, 0.6f, 0.06f, 1);
		p.rightCollider = Edge(0.32f, 0.6f, 0.06f, 1);
		// The hit trigger starts inactive 0.3 ahead of the player and carries a damage-1 Bullet
		// with a zero-gravity body.
		var hit = Go("hitTrigger", pl.transform, 0.3f, 0.6f, false);
		p.hitTrigger = Box(hit, 0.6f, 0.8f, true);
		Add<Bullet>(hit, b => { b.damage = 1; b.rBody2D = Add<Rigidbody2D>(hit, rb => rb.gravityScale = 0); });
		// This level player has a single gun, unlike the main player's three.
		p.gunParams = new[] { new GunParams { fireSound = "revolver_shot", gunFirePoint = Go("fire point", Go("gun", pl.transform, 0, 0.7f).transform, 0.4f).transform } };
		p.spriteAnimator = Animated(pl, "idle", "move", "jump");
		p.sprite = pl.GetComponent<tk2dSprite>();

		// The falling platform is centred at y 1.45 and is 0.2 thick, so its top is at 1.55.
		var fp = Solid("falling platform", l.transform, -1.5f, 1.45f, 2, 0.2f);
		Add<FallingPlatform>(fp, f => { f.animator = Add<Animator>(fp); f.recoveryTime = 2; });
		var turret = Go("turret", l.transform, 4, 3);
		Add<Turret>(turret, t => t.target = pl.transform);
		var spawn = Go("spawn point", turret.transform, -0.5f);
		// Turning the spawn point 180° about z makes its local right face -x, toward the player's
		// side.
		spawn.transform.localEulerAngles = new Vector3(0, 0, 180);
		// The turret fires bursts of 3 bullets 0.2 apart and then reloads for 3.
		Add<Shooting>(turret, s => { s.bulletsSpawnPoint = spawn.transform; s.fireRate = 0.2f; s.reloadRate = 3; s.bulletsInARow = 3; s.bulletPrefab = bullet; });
		// Wrap borders at ±5 lie inside the floor's -6..6 span.
		Add<PlatformerGame>(l, g => { g.player = p; g.leftBorder = -5; g.rightBorder = 5; });
		return l;
	}
}
