/*
 * Controls a melee enemy that walks toward the player along x until it is within distance, then
 * hits for one health every hitRate seconds while within distance. Update chooses the direction
 * and animation, and FixedUpdate applies that choice as velocity. Pause, dialogue and
 * between-screen states freeze the body and the animation. ApplyDamage plays a hit clip or, at
 * zero health, a death that Reset later undoes.
 */
using UnityEngine;

public class Thug : MonoBehaviour
{	
	public tk2dSpriteAnimator animator;
	public float speed;
	public float distance;
	public float health;
	public float hitRate;
	public bool disableAnimator = true;

	private Rigidbody2D rBody2d;
	private float horizontalInput;
	private float hitTimer;

	// Use this for initialization
	void Start ()
	{
		rBody2d = GetComponent<Rigidbody2D> ();
		if (disableAnimator)
			transform.parent.GetComponent<Animator> ().enabled = false;
	}

    /// <summary>
    /// Restores what death changed: velocity, health, enabled state, the Enemy tag and the
    /// collider. rBody2d comes from Start, so Reset expects Start to have run.
    /// </summary>
    public void Reset(int h)
    {
        rBody2d.velocity = Vector2.zero;
        health = h;
        this.enabled = true;
        tag = "Enemy";
        GetComponent<BoxCollider2D>().enabled = true;
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Once the player is dead the input stops updating, and FixedUpdate keeps applying the
        // last velocity.
        if (GameController.getInstance.player.health <= 0f) return;

        if (GameController.getInstance.isBetweenScreens || GameController.getInstance.paused || GameController.getInstance.dialogue.isDialogueActive)
        {
            animator.Paused = true;
            horizontalInput = 0f;
            SetAnimation();
            // FreezeAll holds the body still even though FixedUpdate keeps assigning velocity.
            rBody2d.constraints = RigidbodyConstraints2D.FreezeAll;
            return;
        }

        rBody2d.constraints = RigidbodyConstraints2D.FreezeRotation;
        animator.Paused = false;

		// During get hit or attack the thug stands still and keeps its facing.
		if (animator.IsPlaying ("get hit") || animator.IsPlaying ("attack"))
		{
			horizontalInput = 0f;
			return;
		}

		if (transform.position.x < GameController.getInstance.player.transform.position.x - distance)
			horizontalInput = 1f;
		else
		if (transform.position.x > GameController.getInstance.player.transform.position.x + distance)
			horizontalInput = -1f;
		else
			horizontalInput = 0f;

		Attack ();
		CheckFlip ();
		SetAnimation ();
	}

	void FixedUpdate ()
	{
		rBody2d.velocity = new Vector2(speed * horizontalInput,0f);
	}

	void SetAnimation ()
	{
		if (animator.IsPlaying ("attack"))
			return;

		if (horizontalInput != 0f)
			animator.Play ("walk");
		else
			animator.Play ("idle");
	}

	void Attack ()
	{
		// The range check uses full 2D distance while walking uses x only, so a thug close to the
		// player in x but far away in y neither walks nor attacks.
		if (animator.IsPlaying ("attack") || hitTimer > Time.time || Vector2.Distance (GameController.getInstance.player.transform.position, transform.position) > distance)
			return;

		animator.Play ("attack");
		// Damage lands as the clip starts; with hitRate 1.5 the next hit comes at least 1.5 s
		// later.
		GameController.getInstance.player.DecreaseHealth (1f);
		hitTimer = Time.time + hitRate;
	}

	void CheckFlip ()
	{
		if (transform.position.x < GameController.getInstance.player.transform.position.x)
		{
			// FlipX is toggled whenever scale.x has the wrong sign for the player's side; an equal
			// x leaves the facing unchanged.
			if (animator.Sprite.scale.x == -1f)
			{
				animator.Sprite.FlipX = !animator.Sprite.FlipX;
			}
		} else
		if (transform.position.x > GameController.getInstance.player.transform.position.x)
		{
			if (animator.Sprite.scale.x == 1f)
			{
				animator.Sprite.FlipX = !animator.Sprite.FlipX;
			}
		}
	}

	public void ApplyDamage (int damage) 
	{
		health -= damage;
		if (health <= 0f)
		{
            if(Random.Range(0, 2) == 0)
                AudioControl.getInstance.PlaySound("gopnik_death_1");
            else
                AudioControl.getInstance.PlaySound("gopnik_death_2");
            GetComponent<BoxCollider2D>().enabled = false;
            // The rigidbody is fetched here too in case damage arrives before Start.
            if (rBody2d == null)
                rBody2d = GetComponent<Rigidbody2D>();
            rBody2d.velocity = Vector2.zero;
            animator.Play ("death");
			this.enabled = false;
            // The Crate tag, the disabled collider and the disabled component stay in place until
            // Reset.
            tag = "Crate";
		} 
        else
        {
	        if (animator.IsPlaying ("get hit"))
	        {
		        // Rewinds a hit clip that is already playing to frame 1, so each new hit replays
		        // it from there.
		        animator.SetFrame (1);
	        }
	        animator.Play ("get hit");
        } 
	}
}
