// Stand-in for the Unity player's scene 0: the platformer test level.
using UnityEngine;

public static partial class Scene
{
	static void BuildPlatformer(Transform r)
	{
		gc.platformerLevel = Add<Platformer>(Go("platformerLevel", r, active: false));
	}
}
