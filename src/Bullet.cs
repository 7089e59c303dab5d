using UnityEngine;

public class Bullet : MonoBehaviour {

	public float damage;
	public float speed;
	public Rigidbody2D rBody2D;

	float timer;

	void Awake() {
		// Five seconds from Awake; the field is never checked, so bullets
		// leave only by a hit or by going past x = 12 or -12.
		timer = Time.time + 5;
	}
	
	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.tag == "Enemy") {
			coll.SendMessageUpwards("ApplyDamage", damage);
			gameObject.SetActive(false);
		}
	}

    void Update() {
        if (GameController.getInstance.dialogue.isDialogueActive ||
            GameController.getInstance.paused ||
            GameController.getInstance.isBetweenScreens) {
            // Freezing everything holds the bullet in place during dialogue, pause or screen
            // changes; FreezeRotation below brings movement back.
            rBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
            return;
        }
        rBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;

		if (transform.position.x > 12 || transform.position.x < -12) {
			gameObject.SetActive(false);
		}
		rBody2D.velocity = transform.right * speed;
	}
}
