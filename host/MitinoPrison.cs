// Stand-in for the Unity player's scene 0: Mitino, the prison and the back room.
using UnityEngine;

public static partial class Scene
{
	static void BuildMitinoPrison(Transform r)
	{
		gc.mitino = Go("mitino", r, active: false);
		Add<Mitino>(gc.mitino);
		gc.prison = Add<Prison>(Go("prison", r, active: false));
		gc.podsobka = Go("podsobka", r, active: false);
	}
}
