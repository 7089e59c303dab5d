// Stand-in for the Unity player's scene 0: New New York and the radioactive river.
using UnityEngine;

public static partial class Scene
{
	static void BuildNewNewYork(Transform r)
	{
		gc.newNewYork = Go("newNewYork", r, active: false);
		gc.radioactiveRiver = Add<RadioactiveRiver>(Go("radioactiveRiver", r, active: false));
		gc.corndogWan = Add<Animator>(Go("corndog van", gc.newNewYork.transform), a => a.enabled = false);
	}
}
