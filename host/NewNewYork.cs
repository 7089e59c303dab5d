// Stand-in for the Unity player's scene 0: New New York and the radioactive river.
using UnityEngine;

public static partial class Scene
{
	static void BuildNewNewYork(Transform r)
	{
		gc.newNewYork = Go("newNewYork", r, active: false);
		var n = gc.newNewYork.transform;
		Floor(n, -10, 10);
		gc.corndogWan = Add<Animator>(Go("corndog van", n, 4), a => a.enabled = false);
		Zone("Hovan", n, -4, 2, "StartDialogueWithHovan");
		Zone("companion talk", n, 0, 2, "StartDialogueCompanionNNY");
		Zone("corndog van zone", n, 4, 2, "StartCorndgogWanAnimation");
		// Makes a 1-wide zone that needs no E press and always calls
		// "InvokeWithBetweenScreensPar", carrying the real method name and chapter key in the
		// zone's fields.
		void Way(string name, float x, string method, string chapter)
		{
			var z = Zone(name, n, x, 1, "InvokeWithBetweenScreensPar", false);
			z.withBetweenScreens = true; z.methodWithBetweenScreen = method; z.chapterName = chapter;
		}
		// At ±9.5 a 1-wide zone spans 9 to 10, ending where the walls of the -10..10 floor begin.
		Way("way out", -9.5f, "StartRoadToBarFromNNY", "chapter_12");
		Way("river entrance", 9.5f, "StartRadioactiveRiver", "chapter_11");

		var river = Go("radioactiveRiver", r, active: false);
		Floor(river.transform, -9.5f, 9.5f);
		var screens = new GameObject[3];
		// Of the three river screens only the first (i == 0) starts active.
		for (int i = 0; i < 3; i++) screens[i] = Go("river screen " + (i + 1), river.transform, active: i == 0);
		// The pile zone lives on the third screen at x 6; its object is animated with a full and
		// an empty clip.
		var pile = Animated(Zone("pile", screens[2].transform, 6, 2, "PickGame").gameObject, "shit_pile", "shit_pile_empty");
		// The side limits ±8.8 lie inside the floor's ±9.5 span.
		gc.radioactiveRiver = Add<RadioactiveRiver>(river, rr => { rr.screens = screens; rr.leftSide = -8.8f; rr.rightSide = 8.8f; rr.pile = pile; });
	}
}
