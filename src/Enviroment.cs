/*
 * Scrolls tiled clouds and matches their sprite to the background's current frame, even while
 * paused. Unpaused, it switches between dry spells of rainTimer seconds and rain lasting 100 to
 * 149 seconds, during which the rain sprite grows taller.
 */
using UnityEngine;

public class Enviroment : MonoBehaviour {

	public tk2dSpriteAnimator backgroundSprite;
	public tk2dTiledSprite clouds;
	public float cloudsSpeed;

	public tk2dTiledSprite rain;
	public float rainSpeed;
	public float rainTimer;
	private float timer;
	private bool isRaining;

	void Update () {
		clouds.dimensions += new Vector2(cloudsSpeed * Time.deltaTime, 0);
		clouds.SetSprite(backgroundSprite.Sprite.CurrentSprite.name + "_clouds");

		if (GameController.getInstance.paused) {
			backgroundSprite.Paused = true;
			return;
		}
		backgroundSprite.Paused = false;
		// timer starts at zero, so rain begins on the first unpaused frame.
		if (isRaining && timer < Time.time) {
			isRaining = false;
			timer = Time.time + rainTimer;
			// Rain height resets to zero when each shower ends.
			rain.dimensions = new Vector2(rain.dimensions.x, 0);
		}
		else if (!isRaining && timer < Time.time) {
			isRaining = true;
			timer = Time.time + Random.Range(100, 150);
		}
		else if (isRaining) { 
			rain.dimensions += new Vector2(0, rainSpeed * Time.deltaTime);
		}
	}
}
