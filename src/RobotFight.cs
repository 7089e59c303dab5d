/*
 * Runs a boss that, once StartFight is called, picks a random attack or move whenever it is idle
 * and its cooldown has passed, and plays that action as a coroutine. Each action coroutine drives
 * tk2d sprite clips and Animator triggers. When it finishes, it sets idle back to true with a
 * one-second actionTimer, which lets Update choose again. Health is shared by every coroutine:
 * each waiting loop polls it and quits once it drops to zero or below. ApplyDamage lowers health
 * and starts either the death sequence or a brief hit flash.
 */
using System.Collections;
using UnityEngine;

public class RobotFight : MonoBehaviour
{
    public int health;
    public GameObject hitReaction;
    public tk2dSpriteAnimator spriteAnimator;
    public Animator animator;
    /// <summary>
    /// Reused enemies: at launch each one is moved to a fixed local spot and re-Initialized.
    /// </summary>
    public Minibot[] minibots;
    public Minibot[] bullets;

    public RobotBossActions action;
    /// <summary>
    /// Deadline shared by the action coroutines' waiting loops; only one action runs at a time
    /// because idle gates new ones.
    /// </summary>
    float timer;
    /// <summary>
    /// Earliest Time.time at which Update may pick the next action.
    /// </summary>
    float actionTimer;
    bool active;
    bool idle = true;

    public void StartFight()
    {
        active = true;
    }

    void Update()
    {
        // A dead boss or one not yet started does nothing; an action aborted by death leaves idle
        // false, but this check already stops Update from choosing again.
        if (health <= 0 || !active)
            return;

        if (actionTimer < Time.time && idle)
        {
            idle = false;
            // Integer Random.Range excludes the upper bound, so this yields 0 to 3, one value for
            // each case below.
            action = (RobotBossActions)Random.Range(0, 4);

            switch (action)
            {
                case RobotBossActions.launch_bots:
                    StartCoroutine(LaunchBots());
                    break;

                case RobotBossActions.fire:
                    StartCoroutine(Fire());
                    break;

                case RobotBossActions.move_near:
                    StartCoroutine(MoveNear());
                    break;

                case RobotBossActions.move_far:
                    StartCoroutine(MoveFar());
                    break;
            }
        }
    }

    IEnumerator LaunchBots()
    {
        spriteAnimator.Play("robot launch");
        // One-second wind-up while the launch clip plays, abandoned if the boss dies.
        timer = Time.time + 1f;
        while (timer > Time.time)
        {
            if (health <= 0)
                yield break;
            yield return null;
        }

        animator.SetTrigger("launch");
        timer = Time.time + 2.5f;
        while (timer > Time.time)
        {
            if (health <= 0)
                yield break;
            yield return null;
        }

        spriteAnimator.Play("robot idle");
        // Bots go out half a second apart, so with 3 minibots the last leaves 1 s after the first;
        // these waits do not check health.
        for (int i = 0; i < minibots.Length; i++)
        {
            minibots[i].transform.localPosition = new Vector3(7f, -1.4f);
            minibots[i].Initialize();
            yield return new WaitForSeconds(0.5f);
        }

        // Frees the boss to pick a new action one second from now.
        actionTimer = Time.time + 1f;
        idle = true;
        spriteAnimator.Play("robot idle");
    }

    IEnumerator Fire()
    {
        spriteAnimator.Play("robot fire");
        timer = Time.time + 2f;
        while (timer > Time.time)
        {
            if (health <= 0)
                yield break;
            yield return null;
        }


        timer = Time.time + 0.5f;
        while (timer > Time.time)
        {

            if (health <= 0)
                yield break;
            yield return null;
        }

        spriteAnimator.Play("robot idle");
        for (int i = 0; i < bullets.Length; i++)
        {
            // Every bullet starts from the same local spot and leaves one second after the
            // previous one.
            bullets[i].transform.localPosition = new Vector3(-2f, -0.88f);
            bullets[i].Initialize();
            yield return new WaitForSeconds(1f);
        }

        // The action ends only once the last bullet's GameObject has been deactivated, so Fire
        // lasts as long as that bullet stays active; bullets needs at least one element.
        while (bullets[bullets.Length - 1].gameObject.activeSelf)
        {
            if (health <= 0)
                yield break;
            yield return null;
        }

        actionTimer = Time.time + 1f;
        idle = true;
    }

    IEnumerator MoveNear()
    {
        spriteAnimator.Play("robot move");
        animator.SetTrigger("move1");
        timer = Time.time + 3f;

        while (timer > Time.time)
        {
            if (health <= 0)
                yield break;
            yield return null;
        }

        actionTimer = Time.time + 1f;
        idle = true;
        spriteAnimator.Play("robot idle");
    }

    IEnumerator MoveFar()
    {
        spriteAnimator.Play("robot move");
        animator.SetTrigger("move2");
        // MoveFar waits 6 s against MoveNear's 3 s, giving its move2 Animator trigger twice as
        // long before the boss is idle again.
        timer = Time.time + 6f;

        while (timer > Time.time)
        {
            if (health <= 0)
                yield break;
            yield return null;
        }

        actionTimer = Time.time + 1f;
        idle = true;
        spriteAnimator.Play("robot idle");
    }

    /// <summary>
    /// Only the hit that takes health to zero or below starts Death.
    /// </summary>
    public void ApplyDamage(int damage)
    {
        health -= damage;

        // Example: health 3 and damage 5 give -2, and -2 + 5 = 3 > 0, so Death starts; a later hit
        // of 1 gives -3, and -3 + 1 is not above zero, so HitReaction runs and, seeing health at
        // or below zero, hides the flash before its first yield.
        if (health <= 0 && health + damage > 0)
            StartCoroutine(Death());
        else
            StartCoroutine(HitReaction());
    }

    IEnumerator Death()
    {
        AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_win_todder);
        // The Animator is stopped before the death clip plays; after one second the component is
        // disabled, which also stops Update, and the colliders on this object and its first child
        // are switched off.
        animator.enabled = false;
        float t = Time.time + 1f;
        spriteAnimator.Play("robot death");
        while (t > Time.time)
            yield return null;

        this.enabled = false;
        GetComponent<PolygonCollider2D>().enabled = false;
        transform.GetChild(0).GetComponent<PolygonCollider2D>().enabled = false;
    }

    IEnumerator HitReaction()
    {
        // Shows the hit reaction object for half a second.
        float t = 0.5f + Time.time;
        hitReaction.gameObject.SetActive(true);
        while (t > Time.time)
        {
            if (health <= 0)
            {
                hitReaction.gameObject.SetActive(false);
                yield break;
            }
            yield return null;
        }

        hitReaction.gameObject.SetActive(false);
    }
}
