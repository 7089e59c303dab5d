// Stand-in for the Unity player's scene 0: Skolkovo.
using UnityEngine;

public static partial class Scene
{
	static void BuildSkolkovo(Transform r)
	{
		gc.skolkovo = Add<Skolkovo>(Go("skolkovo", r, active: false));
	}
}
