// Stand-in for the Unity player's scene 0, chapter 1: the challenge level and its tutorial.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds the challenge level as an inactive child of r and stores it and its tutorial in gc.
	/// The bounds given to ChallengeLevel (-6 and 6) match the span passed to Floor.
	/// </summary>
	static void BuildChallenge(Transform r)
	{
		gc.challengeLevel = Go("challengeLevel", r, active: false);
		var c = gc.challengeLevel.transform;
		Floor(c, -6, 6);
		var t = gc.tutorial = Add<Tutorial>(Go("tutorial", c), x => { x.sidesCount = 2; x.jumpCount = 2; x.useCount = 2; });
		var roach = t.roach = Go("roach", t.transform, 1.5f, 0, false);
		roach.tag = "Enemy";
		Box(roach, 0.5f, 0.3f, true, 0.15f);
		Add<CockRoach>(roach, x => x.animator = Animated(roach, "roach death"));
		// Items are placed at x 4, -3 and 0 and named by array index ("item 0" to "item 2"). Each
		// starts inactive and has a 0.6-wide trigger raised by half its height, so it stands on
		// the floor top at y 0.
		t.items = new[] { 4f, -3f, 0f }.Select((x, i) =>
		{
			var item = Go("item " + i, t.transform, x, 0, false);
			Box(item, 0.6f, 1, true, 0.5f);
			Add<TutorialItem>(item);
			return item;
		}).ToArray();
		var trigger = Go("tutorialTrigger", c);
		// A 3-tall trigger offset by 1.5 spans y 0 to 3 at the level's centre x 0.
		Box(trigger, 0.1f, 3, true, 1.5f);
		Add<TutorialTrigger>(trigger, x => x.tutorial = t);
		Add<ChallengeLevel>(gc.challengeLevel, x => { x.enemy = roach; x.leftBorder = -6; x.rightBorder = 6; x.player = gc.player; });
	}
}
