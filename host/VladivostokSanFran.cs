// Stand-in for the Unity player's scene 0: Vladivostok, the bridge and San Francisco.
using UnityEngine;

public static partial class Scene
{
	static void BuildVladivostokSanFran(Transform r)
	{
		gc.vladivostok = Go("vladivostok", r, active: false);
		gc.bridge = Add<VladivostokBridge>(Go("bridge", r, active: false));
		gc.sanFran = Add<SanFran>(Go("sanFran", r, active: false));
	}
}
