// Stand-in for the Unity player's scene 0: Mitino, the prison and the back room.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds three inactive areas under r: Mitino, the prison and the back room. gc keeps the
	/// Mitino and back-room objects but holds the prison only through its Prison component.
	/// </summary>
	static void BuildMitinoPrison(Transform r)
	{
		gc.mitino = Go("mitino", r, active: false);
		var m = gc.mitino.transform;
		Add<Mitino>(gc.mitino, x => x.policeStationX = 5);
		Floor(m, -8, 8);
		Zone("police", m, 6, 2, "StartPrison");
		Zone("exit", m, -7, 2, "CompleteMitino");

		var prison = Go("prison", r, active: false);
		var p = prison.transform;
		Floor(p, -6, 6);
		// The Animator sits on the holder at x 3, while the Thug component, its tag, layer, body
		// and collider sit on the child object "Thug".
		var holder = Go("thug", p, 3);
		Add<Animator>(holder);
		var t = Go("Thug", holder.transform);
		t.tag = "Enemy";
		t.layer = Enemy;
		Add<Rigidbody2D>(t, b => b.constraints = RigidbodyConstraints2D.FreezeRotation);
		Box(t, 0.6f, 1.2f, oy: 0.6f);
		var thug = Add<Thug>(t, x => { x.animator = Animated(t, "idle", "walk"); x.health = 3; x.distance = 1; x.hitRate = 1.5f; });
		// Prison starts disabled and receives the child's Thug component; its phrase lists are
		// plain id numbers.
		gc.prison = Add<Prison>(prison, x => { x.enabled = false; x.thug = thug; x.thugRandomPhrases = new[] { 118, 119 }; x.policemanQuestions = new List<int> { 120, 121 }; });

		gc.podsobka = Go("podsobka", r, active: false);
		Floor(gc.podsobka.transform, -4, 4);
		// The back room's only exit is this zone at x 3, just inside the floor's right end at 4.
		Zone("exit", gc.podsobka.transform, 3, 2, "StartBarAfterPodsobka");
	}
}
