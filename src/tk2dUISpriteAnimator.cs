/*
 * Sprite animator that advances by UI time, so time scale is ignored.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{

	public override void LateUpdate () {
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
