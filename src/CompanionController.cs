/*
 * Drives a companion that walks to stay within distance of the player and shoots enemies found by
 * horizontal raycasts. Update freezes it during pauses or screen changes; otherwise it tries to
 * fire, stands still while the attack clip plays, and else picks a direction toward the player and
 * updates animation and facing. FixedUpdate turns that direction into velocity. The prefix picks
 * the bullet prefab, shot sound and clip names.
 */
using UnityEngine;

public class CompanionController : MonoBehaviour {
	
	public tk2dSpriteAnimator animator;

	public float speed;
	public float distance;

	public float fireRate;
    public LayerMask enemyMask;

	public Transform gun;
	public GameObject asianBullet;
	public GameObject trapBullet;
	public GameObject kateBullet;

	Rigidbody2D rBody2d;
	float fireTimer;
	float horizontalInput;
	private string fireSound = string.Empty;
	public string prefix = "trap";
	GameObject bulletPrefab;
	
	void Start () {
		rBody2d = GetComponent<Rigidbody2D>();

		// Read only here, so SetPrefix after Start changes clip names but not bullet or sound; an
		// unknown prefix leaves bulletPrefab null and fireSound empty.
		switch (prefix) {
		case "kate":
			bulletPrefab = kateBullet;
			fireSound = "revolver_shot";
			break;
		case "trap":
			bulletPrefab = trapBullet;
			fireSound = "plasma_shot_1";
			break;
		case "asian":
			bulletPrefab = asianBullet;
			fireSound = "ak47_shot";
			break;
		}
	}

	public void SetPrefix (string pref) {
		prefix = pref;
	}

	void Update () {
		if (GameController.getInstance.isBetweenScreens || GameController.getInstance.paused) {
			rBody2d.constraints = RigidbodyConstraints2D.FreezeAll;
			horizontalInput = 0;
			// During a dialogue the idle clip keeps playing with input zeroed; otherwise the
			// animator is paused.
			if (GameController.getInstance.dialogue.isDialogueActive) {
				SetAnimation();
			}
			else {
				animator.Paused = true;
			}
			return;
		}
		else {
			animator.Paused = false;
		}
		rBody2d.constraints = RigidbodyConstraints2D.FreezeRotation;

		CheckAttack();
		if (animator.IsPlaying(prefix + " attack")) {
			horizontalInput = 0;
			return;
		}

		// Example: player at x = 5, distance = 2: at x = 2 the companion walks right, at x = 8
		// left, and anywhere from 3 to 7 it stands.
		if (transform.position.x < GameController.getInstance.player.transform.position.x - distance) {
			horizontalInput = 1;
		}
		else if (transform.position.x > GameController.getInstance.player.transform.position.x + distance) {
			horizontalInput = -1;
		}
		else {
			horizontalInput = 0;
		}
		SetAnimation();
		CheckFlip();
	}

    void FixedUpdate() {
        rBody2d.velocity = new Vector2(speed * horizontalInput, 0);
    }

	void CheckAttack () {
		if (fireTimer > Time.time) {
			return;
		}

		var hit = Physics2D.Raycast(gun.position, Vector3.right, 7, enemyMask);
        if (hit.collider != null) {
			transform.localEulerAngles = new Vector3(0, 0, 0);
            print(hit.collider.name);
		}

		if (hit.collider == null) {
			// The left ray is cast only when the right one misses, so with enemies on both sides
			// the companion faces right.
			hit = Physics2D.Raycast(gun.position, Vector3.left, 7, enemyMask);
			if (hit.collider != null) {
				transform.localEulerAngles = new Vector3(0, 180, 0);
                print(hit.collider.name);
            }
		}

		if (hit.collider != null) {
			AudioControl.getInstance.PlaySound(fireSound);
			
			GameObject bullet = Instantiate(bulletPrefab);
			bullet.transform.position = gun.position;
			// gun.right follows the rotation set just above, so the bullet flies toward the enemy.
			bullet.transform.right = gun.right;
			bullet.transform.localScale = Vector3.one;
			bullet.SetActive(true);
			fireTimer = Time.time + fireRate;
			animator.Play(prefix + " attack");
		}
	}

	void SetAnimation () {
		if (animator.IsPlaying(prefix + " attack")) {
			return;
		}

		if (horizontalInput != 0) {
			animator.Play(prefix + " walk");
		}
		else {
			animator.Play(prefix + " idle");
		}
	}

	void CheckFlip () {
		if (horizontalInput > 0 ) {
			if (transform.localEulerAngles.y != 0) {
				transform.localEulerAngles = new Vector3(0, 0, 0);
			}
		}
		else if (horizontalInput < 0 ) {
			if (transform.localEulerAngles.y != 180) {
			    transform.localEulerAngles = new Vector3(0, 180, 0);
			}
		}
	}


}
