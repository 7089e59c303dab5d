// Stand-in for the Unity player's scene 0, chapter 1: the challenge level and its tutorial.
using UnityEngine;

public static partial class Scene
{
	static void BuildChallenge(Transform r)
	{
		gc.challengeLevel = Go("challengeLevel", r, active: false);
		gc.tutorial = Add<Tutorial>(Go("tutorial", gc.challengeLevel.transform));
	}
}
