// Stand-in for the Unity player's scene 0: the run level, the bar.
using UnityEngine;

public static partial class Scene
{
	static void BuildRunBarMap(Transform r)
	{
		gc.runLevel = Add<LevelGenerator>(Go("runLevel", r, active: false));
		gc.barLevel = Add<Pub>(Go("barLevel", r, active: false));
	}
}
