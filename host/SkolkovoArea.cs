// Stand-in for the Unity player's scene 0: Skolkovo.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds the inactive Skolkovo area with its street, boss, rooms, final screen, car and road
	/// templates, and stores the Skolkovo component in gc.
	/// </summary>
	static void BuildSkolkovo(Transform r)
	{
		var go = Go("skolkovo", r, active: false);
		var t = go.transform;
		// Skolkovo stays disabled (no road scrolling) until StartSkolkovoRoad enables it.
		var s = gc.skolkovo = Add<Skolkovo>(go, k => { k.enabled = false; k.speed = 6; k.roadSpeed = 9; });
		s.streetCamera = Add<Camera>(Go("street camera", t, 0, 1));
		// The street camera starts active and the rooms camera inactive.
		s.roomsCamera = Add<Camera>(Go("rooms camera", t, 0, 1, false));

		var street = s.skolkovo = Go("street", t);
		Floor(street.transform, -9, 9);
		// This zone targets the dialogue object, which BuildScreens creates before this builder
		// runs.
		Zone("table", street.transform, -8, 2, "SkolkovoTable", target: gc.dialogue.gameObject);
		Zone("rooms door", street.transform, 8.5f, 1.5f, "TryStartSkolkovoRooms");

		// Makes an enemy trigger on the Enemy layer with a sized polygon collider and no body.
		GameObject Foe(string name, Transform parent, float x, float y, float w, float h)
		{
			var e = Go(name, parent, x, y);
			e.tag = "Enemy";
			e.layer = Enemy;
			Add<PolygonCollider2D>(e, c => { c.size = new Vector2(w, h); c.isTrigger = true; });
			return e;
		}
		var boss = Foe("bossFight", t, 3.5f, 1.4f, 3, 2.8f);
		Foe("head", boss.transform, 0, 1.8f, 1.2f, 0.8f);
		// Makes an inactive child of the boss with a square trigger raised by half its size and a
		// DamageZone; left border -20.
		Minibot Bot(string name, float speed, float size)
		{
			var m = Go(name, boss.transform, active: false);
			Box(m, size, size, true, size / 2);
			Add<DamageZone>(m);
			return Add<Minibot>(m, b => { b.speed = speed; b.leftBorder = -20; });
		}
		s.bossFight = Add<RobotFight>(boss, f =>
		{
			f.health = 20;
			f.hitReaction = Go("hitReaction", boss.transform, active: false);
			f.spriteAnimator = Animated(boss, "robot idle", "robot move");
			f.animator = Add<Animator>(boss);
			// Three minibots at speed 4, size 0.6, and three bullets at speed 8, size 0.3.
			f.minibots = Enumerable.Range(1, 3).Select(i => Bot("minibot " + i, 4, 0.6f)).ToArray();
			f.bullets = Enumerable.Range(1, 3).Select(i => Bot("bullet " + i, 8, 0.3f)).ToArray();
		});

		var rooms = Go("skolkovoRooms", t, active: false);
		Floor(rooms.transform, -9, 9);
		tk2dSpriteAnimator Laser(Transform room, float x, bool active = true)
		{
			var l = Go("laser", room, x, 1.08f, active);
			Box(l, 0.2f, 4, true);
			Add<DamageZone>(l);
			return Animated(l, "laser");
		}
		s.skolkovoRooms = Add<SkolkovoRooms>(rooms, k =>
		{
			// Four inactive rooms; lasers go only into rooms 2, 3 and 4 (indices 1 to 3).
			k.rooms = Enumerable.Range(1, 4).Select(i => Go("room " + i, rooms.transform, active: false)).ToArray();
			Transform r2 = k.rooms[1].transform, r3 = k.rooms[2].transform, r4 = k.rooms[3].transform;
			// Room 2 has three groups of two lasers each; room 3 has three lasers.
			k.lasers1Room2 = new[] { Laser(r2, -4), Laser(r2, 2) };
			k.lasers2Room2 = new[] { Laser(r2, -2), Laser(r2, 4) };
			k.lasers3Room2 = new[] { Laser(r2, 0), Laser(r2, 6) };
			k.lasersRoom3 = new[] { Laser(r3, -3), Laser(r3, 0), Laser(r3, 3) };
			// Room 4's edge lasers at ±7.73 start inactive.
			k.leftLaser = Laser(r4, -7.73f, false);
			k.rightLaser = Laser(r4, 7.73f, false);
			// The pressed-button object starts hidden at the same x as the button zone, which
			// needs no E press.
			k.buttonPressed = Go("button pressed", r4, -4, 0, false);
			Zone("button", r4, -4, 0.6f, "SkolkovoButtonPress", false);
		});

		var final = s.skolkovoFinal = Go("skolkovoFinal", t, active: false);
		Floor(final.transform, -9, 9);
		Zone("road start", final.transform, 6, 1, "StartSkolkovoRoad", false);

		// The car is tagged Player, starts inactive and floats with zero gravity.
		var car = Go("CipaMobile", t, -5, 1, false);
		car.tag = "Player";
		Add<Rigidbody2D>(car, b => b.gravityScale = 0);
		Box(car, 0.8f, 0.4f);
		Add<CipaMobile>(car);
		s.player = car.transform;
		s.playerAnimation = Animated(Go("car sprite", car.transform), "mobile run");
		// A 0.2-wide, 4-tall trigger at x 9.2 marks the right edge.
		s.rightBorder = Box(Go("right border", t, 9.2f, 1.8f), 0.2f, 4, true);

		var part = Go("road part", prefabs.transform);
		Add<RoadPart>(part, p =>
		{
			// The road part template has trees at x -6 and 3 (y 4) and stones at x -3 and 7 (y
			// -0.5).
			p.treesObjects = new[] { -6f, 3f }.Select(x => Add<tk2dSprite>(Go("tree", part.transform, x, 4))).ToArray();
			p.offRoadObjects = new[] { -3f, 7f }.Select(x => Add<tk2dSprite>(Go("stone", part.transform, x, -0.5f))).ToArray();
		});
		s.roadPartPrefab = part;
		var obj = s.roadObjectPrefab = Go("road object", prefabs.transform);
		// The obstacle waits unseen 13 ahead of its marker and shows when the marker passes x 0; lanes hit with 2, barriers with 1.
		var target = Go("target", obj.transform, 13, 1);
		// Half scale applies to the target's 3×3.2 trigger box.
		target.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		Box(target, 3, 3.2f, true);
		Add<DamageZone>(target, d => d.damage = 2);
		// Alpha 0 makes the target sprite start fully transparent.
		Add<RoadObject>(obj, o => o.target = Add<tk2dSprite>(target, sp => sp.color = new Color(1, 1, 1, 0)));
		var road = Go("road", t, active: false);
		s.roadPartsParent = road.transform;
		// Only the finish zone's collider is stored, not the zone component.
		s.skolkovoRoadComplete = Zone("finish", road.transform, 0, 1, "CompleteSkolkovoWithBetween", false).GetComponent<Collider2D>();
	}
}
