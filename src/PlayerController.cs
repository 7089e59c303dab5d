/*
 * Drives the player character. Update reads ground and wall contact from four boxes, the keyboard,
 * and the game's pause, dialogue and screen-transition state, then chooses jump, attack and
 * animation; FixedUpdate turns the chosen horizontal input into velocity. Attacks are either a
 * brief hit trigger (kick or punch) or a bullet from the gun that matches the companion prefix.
 * DecreaseHealth applies damage with a short blinking immunity and hands death to the game
 * controller. Clip names such as hit, get hit, kick and the prefix fire clip act as shared state
 * between methods.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Per-gun settings; Fire picks an entry by companion prefix: kate 0, trap 1, asian 2, anything
/// else 0.
/// </summary>
[Serializable]
public class GunParams
{
    public string fireSound;
    public Transform gunFirePoint;
    public GameObject bulletPrefab;
}

public class PlayerController : MonoBehaviour
{
    #region circle frame
    /// <summary>
    /// Update casts each box's size at its position against the Ground layer to set the contact
    /// flags.
    /// </summary>
    [Header("Colliding frame")]
    public BoxCollider2D bottomCollider;
    public BoxCollider2D topCollider;
    public BoxCollider2D leftCollider;
    public BoxCollider2D rightCollider;
    #endregion

    [Header("Character params")]
    public BoxCollider2D hitTrigger;
    public float health;
    public float jumpForce;
    public float moveSpeed;
    public float maxJumpTime;
    /// <summary>
    /// Minimum seconds between attacks; Hit refuses a new one while fireTimer is still in the
    /// future.
    /// </summary>
    public float fireRate;

    [Header("Stuff")]
    public Animation animation;
    public tk2dSpriteAnimator spriteAnimator;
    public tk2dSprite sprite;
    public GunParams[] gunParams;

    /// <summary>
    /// platformer
    /// </summary>
    public bool autoRun;
    public bool pickedGun;
    public int bulletsCount = 999999;
    /// <summary>
    /// platformer
    /// </summary>
    bool canBeDamaged = true;
    Vector3 tempPos;
    Rigidbody2D rigbody2d;
    bool grounded;
    bool leftTouch;
    bool rightTouch;
    bool topTouch;
    bool jump;
    float horizontalInput;
    bool lookingAtRight;
    float jumpTimer;
    float fireTimer;
    Vector3 velocity;
    float stepTimer;
    int step = 1;

    void Start()
    {
        rigbody2d = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Zero-distance casts act as overlap tests: each flag is true when that box touches
        // anything on the Ground layer right now.
        grounded = Physics2D.BoxCast(bottomCollider.transform.position, bottomCollider.size, 0, -bottomCollider.transform.up, 0, 1 << LayerMask.NameToLayer("Ground"));
        leftTouch = Physics2D.BoxCast(leftCollider.transform.position, leftCollider.size, 0, -leftCollider.transform.right, 0, 1 << LayerMask.NameToLayer("Ground"));
        rightTouch = Physics2D.BoxCast(rightCollider.transform.position, rightCollider.size, 0, rightCollider.transform.right, 0, 1 << LayerMask.NameToLayer("Ground"));
        topTouch = Physics2D.BoxCast(topCollider.transform.position, topCollider.size, 0, topCollider.transform.right, 0, 1 << LayerMask.NameToLayer("Ground"));

        // While paused the body is frozen and the animation halted, and the early return skips all
        // input.
        if (GameController.getInstance.paused)
        {
            horizontalInput = 0;
            rigbody2d.constraints = RigidbodyConstraints2D.FreezeAll;
            spriteAnimator.Paused = true;
            return;
        }
        spriteAnimator.Paused = false;
        rigbody2d.constraints = RigidbodyConstraints2D.FreezeRotation;
        // During dialogue or screen transitions input is dropped but the animation still updates,
        // so the character shows jump or idle instead of walking.
        if (GameController.getInstance.dialogue.isDialogueActive || GameController.getInstance.isBetweenScreens)
        {
            horizontalInput = 0;
            SetAnimation();
            return;
        }
        tempPos = transform.position;
        if (UnityEngine.Input.GetKeyDown(KeyCode.Return) && grounded)
        {
            horizontalInput = 0;
            Hit();
        }
        else
        {
            // While an attack, hurt or fire clip plays, the character stands still, and the return
            // also skips jumping, animation and flipping for this frame.
            if (spriteAnimator.IsPlaying("hit") || spriteAnimator.IsPlaying("get hit") || spriteAnimator.IsPlaying("kick") || spriteAnimator.IsPlaying("player "+GameController.getInstance.companionPrefix+" fire"))
            {
                horizontalInput = 0;
                return;
            }
            if (UnityEngine.Input.GetKey(KeyCode.A) && !leftTouch)
            {
                horizontalInput = -1;
            }
            else if (UnityEngine.Input.GetKey(KeyCode.D) && !rightTouch)
            {
                horizontalInput = 1;
            }
            else
            {
                horizontalInput = 0;
            }
        }
        // Jumping is blocked while the run level is active; the tutorial, when it is shown, counts
        // each jump.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Space) && grounded && !GameController.getInstance.runLevel.gameObject.activeSelf)
        {
            if (GameController.getInstance.tutorial.gameObject.activeSelf)
            {
                GameController.getInstance.tutorial.DecreaseJumps();
            }
            AudioControl.getInstance.PlaySound("jump");
            jump = true;
            rigbody2d.AddForce(new Vector2(0, jumpForce));
            jumpTimer = maxJumpTime + Time.time;
        }
        SetAnimation();
        CheckFlip();
        PlayStepsSound();
    }

    void FixedUpdate()
    {
        if (GameController.getInstance.paused)
        {
            return;
        }
        // With autoRun the body always moves at moveSpeed along x and ignores input; in both cases
        // the vertical velocity is left to physics.
        if (!autoRun)
        {
            rigbody2d.velocity = new Vector2(horizontalInput * moveSpeed, rigbody2d.velocity.y);
        }
        else if (autoRun)
        {
            rigbody2d.velocity = new Vector2(moveSpeed, rigbody2d.velocity.y);
        }
    }

    /// <summary>
    /// Priority order: the jump clip when airborne, then move while there is input, then idle only
    /// if no attack, hurt or fire clip is still playing, so those clips are not cut off.
    /// </summary>
    void SetAnimation()
    {
        if (!grounded)
        {
            spriteAnimator.Play("jump");
        }
        else if (horizontalInput != 0 && grounded)
        {
            spriteAnimator.Play("move");
        }
        else if (grounded && !spriteAnimator.IsPlaying("hit") && !spriteAnimator.IsPlaying("get hit") && !spriteAnimator.IsPlaying("kick") && !spriteAnimator.IsPlaying("player " + GameController.getInstance.companionPrefix + " fire"))
        {
            if (pickedGun)
            {
                spriteAnimator.Play("player " + GameController.getInstance.companionPrefix + " idle");
            }
            else
                spriteAnimator.Play("idle");
        }
    }

    /// <summary>
    /// Lets other code turn the character, for example val -1 faces left; the value is replaced by
    /// the next Update.
    /// </summary>
    public void SetFlip(int val)
    {
        horizontalInput = val;
        CheckFlip();
    }

    /// <summary>
    /// Acts only when the sprite's x scale has the opposite value (1 or -1), so it runs once per
    /// change of direction. It then moves the hit trigger 0.3 units to the new side and turns the
    /// trigger and gun mount 180 degrees about y.
    /// </summary>
    void CheckFlip()
    {
        if (horizontalInput > 0)
        {
            if (sprite.scale.x == -1)
            {
                sprite.FlipX = !sprite.FlipX;
                hitTrigger.transform.position = new Vector2(transform.position.x + 0.3f, hitTrigger.transform.position.y);
                hitTrigger.transform.localEulerAngles = new Vector3(0, 0, 0);
                gunParams[0].gunFirePoint.parent.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
        else if (horizontalInput < 0)
        {
            if (sprite.scale.x == 1)
            {
                sprite.FlipX = !sprite.FlipX;
                hitTrigger.transform.position = new Vector2(transform.position.x - 0.3f, hitTrigger.transform.position.y);
                hitTrigger.transform.localEulerAngles = new Vector3(0, 180, 0);
                gunParams[0].gunFirePoint.parent.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
    }

    /// <summary>
    /// Melee is a kick in the challenge level or skolkovo stage and a punch otherwise, unless a gun
    /// is picked, in which case it fires; both melee forms open the hit trigger.
    /// </summary>
    void Hit()
    {
        if (spriteAnimator.IsPlaying("kick") || spriteAnimator.IsPlaying("hit") || spriteAnimator.IsPlaying("get hit") || spriteAnimator.IsPlaying("player " + GameController.getInstance.companionPrefix + " fire") || fireTimer > Time.time)
        {
            return;
        }
        if (GameController.getInstance.challengeLevel.activeSelf || GameController.getInstance.skolkovo.gameObject.activeSelf)
        {
            AudioControl.getInstance.PlaySound("kick_1");
            spriteAnimator.Play("kick");
            StartCoroutine(ActivateTrigger());
        }
        else if (pickedGun)
        {
            Fire();
        }
        else 
        {
            // With integer bounds the top value is excluded, so this is a 50/50 choice between 0
            // and 1.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                AudioControl.getInstance.PlaySound("punch_1");
            }
            else
                AudioControl.getInstance.PlaySound("punch_2");
            spriteAnimator.Play("hit");
            StartCoroutine(ActivateTrigger());
        }
        fireTimer = Time.time + fireRate;
    }

    public void Applyhit()
    {

    }

    IEnumerator ActivateTrigger()
    {
        hitTrigger.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        hitTrigger.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gets the body itself, because this can be called before Start has run.
    /// </summary>
    public void Reset()
    {
        if (rigbody2d == null)
        {
            rigbody2d = GetComponent<Rigidbody2D>();
        }
        rigbody2d.velocity = Vector3.zero;
    }

    /// <summary>
    /// Damage is ignored during the hurt clip or immunity. Example: health 3 and damage 5 give -2,
    /// which is clamped to 0; the object is then disabled and the controller handles the death with
    /// rip_usual.
    /// </summary>
    public void DecreaseHealth(float damage)
    {
        if (spriteAnimator.IsPlaying("get hit") || !canBeDamaged)
        {
            return;
        }
        health -= damage;

        if (health <= 0)
        {
            health = 0;
            gameObject.SetActive(false);
            GameController.getInstance.RIP(gameObject, "rip_usual");
        }
        else
        {
            spriteAnimator.Play("get hit");
            StartCoroutine(Blinking());
        }
    }

    void PlayStepsSound()
    {
        if (horizontalInput != 0 && stepTimer < Time.time)
        {
            if (step == 1)
            {
                AudioControl.getInstance.PlaySound("footstep_1");
                step = 2;
            }
            else if (step == 2)
            {
                AudioControl.getInstance.PlaySound("footstep_2");
                step = 1;
            }
            stepTimer = Time.time + 0.4f;
        }
    }

    /// <summary>
    /// Six waits of 0.1 seconds give three black flashes and about 0.6 seconds of immunity.
    /// </summary>
    IEnumerator Blinking()
    {
        canBeDamaged = false;
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.black;
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.black;
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.black;
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
        canBeDamaged = true;
    }

    /// <summary>
    /// Spawns a bullet at the chosen gun's fire point, aimed along that point's right axis, then
    /// restarts the cooldown and plays the prefix fire clip, which blocks other actions until it
    /// ends.
    /// </summary>
    void Fire()
    {
        int gunIndex = 0;
        switch (GameController.getInstance.companionPrefix)
        {
            case "kate":
                gunIndex = 0;
                break;
            case "trap":
                gunIndex = 1;
                break;
            case "asian":
                gunIndex = 2;
                break;
        }
        string sound = gunParams[gunIndex].fireSound;
        AudioControl.getInstance.PlaySound(sound);
        GameObject obj = Instantiate(gunParams[gunIndex].bulletPrefab);
        obj.transform.position = gunParams[gunIndex].gunFirePoint.position;
        obj.transform.right = gunParams[gunIndex].gunFirePoint.right;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
        fireTimer = Time.time + fireRate;
        spriteAnimator.Play("player " + GameController.getInstance.companionPrefix + " fire");
    }
}
