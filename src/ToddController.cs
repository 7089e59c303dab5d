/*
 * Makes a follower walk toward the player along x until it is within distance, then stand, playing
 * walk or idle clips. It faces its direction by rotating 180 degrees about y, and it stops moving
 * while a dialogue is active.
 */
using UnityEngine;

public class ToddController : MonoBehaviour {

	public tk2dSpriteAnimator animator;
	public float speed;
	public float distance;

	private Rigidbody2D rBody2d;
	private float horizontalInput;

	// Use this for initialization
	void Start ()
	{
		rBody2d = GetComponent<Rigidbody2D> ();
	}

	// Update is called once per frame
	void Update ()
	{
        if (GameController.getInstance.dialogue.isDialogueActive)
        {
            horizontalInput = 0f;
            SetAnimation();
            return;
        }

        if (transform.position.x < GameController.getInstance.player.transform.position.x - distance)
            horizontalInput = 1f;
        else
        if (transform.position.x > GameController.getInstance.player.transform.position.x + distance)
            horizontalInput = -1f;
        else
            horizontalInput = 0f;

        SetAnimation ();
		CheckFlip ();
	}

	void FixedUpdate ()
	{
		// Vertical velocity is set to zero on every physics step.
		rBody2d.velocity = new Vector2(speed * horizontalInput,0f);
	}

	void SetAnimation ()
	{
		if (horizontalInput != 0f)
			animator.Play ("todd walk");
		else
			animator.Play ("todd idle");
	}

	void CheckFlip ()
	{

        // Facing changes only while moving; when the follower stops, the last rotation stays.
        if (horizontalInput > 0f)
        {
            if (transform.localEulerAngles.y != 0f)
            {
                transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
        }
        else if (horizontalInput < 0f)
        {
            if (transform.localEulerAngles.y != 180f)
            {
                transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            }
        }
	}
}
