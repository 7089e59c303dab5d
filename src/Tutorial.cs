/*
 * Runs a staged tutorial through TutorialSteps in order. Other objects call DecreaseSides,
 * DecreaseJumps and DecreaseUseCount. Each call lowers its stage's counter and starts a numbered
 * dialogue through GameController, and a call made with the counter already at zero advances the
 * step. Update does nothing until StartTutorial sets tutorStarted. After that, while no dialogue
 * runs, it watches for a key the current step does not allow.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{

    [Header("UIElements")]
    public Text tutorialText;
    public TutorialSteps step;

    [Header("")]
    public GameObject[] items;
    private int itemIndex;
    public GameObject roach;

    [Header("Counters")]
    public int jumpCount = 30;
    public int sidesCount = 20;
    public int hitCount = 30;
    public int useCount = 30;

    private bool tutorStarted;
    /// <summary>
    /// Side needed next for a crossing to count: 1 means player x above 0, -1 means below 0.
    /// </summary>
    private int dir = 1;
    private static Tutorial _instance;
    /// <summary>
    /// Nothing assigns _instance, so this stays null; callers reach the tutorial through
    /// GameController instead.
    /// </summary>
    public static Tutorial getInstance { get { return _instance; } }
    private Tutorial() { }
    private bool rip;

    public void StartTutorial()
    {
        tutorStarted = true;
        GameController.getInstance.dialogue.StartDialogue(192);
    }

	public void DecreaseSides()
    {
        // Calls outside the move step have no effect.
        if (step != TutorialSteps.move) return;
        if (sidesCount <= 0)
        {
            step = TutorialSteps.jump;
            GameController.getInstance.dialogue.StartDialogue(210);
        }
        else 
        {
            // With dir 1, a call while the player is at x -2 does nothing. A later call at x 3
            // flips dir to -1 and lowers the count.
            if (dir > 0 && GameController.getInstance.player.transform.position.x > 0)
            {
                dir = -1;
                sidesCount--;
                GameController.getInstance.dialogue.StartDialogue(191);
            }
            else if (dir < 0 && GameController.getInstance.player.transform.position.x < 0)
            {
                dir = 1;
                sidesCount--;
                GameController.getInstance.dialogue.StartDialogue(192);
            }
        }
    }

    public void DecreaseJumps()
    {
        if (step != TutorialSteps.jump)
            return;
        if (jumpCount <= 0)
        {
            step = TutorialSteps.hit;
            GameController.getInstance.dialogue.StartDialogue(221);
            roach.SetActive(true);
        }
        else
        {
            jumpCount--;
			int[] a = {211, 212, 213, 214, 215, 216, 217, 218, 219, 220};
			// Int Random.Range excludes its upper bound, so j is 0 to 9 and picks one of the ten
			// lines.
			int j = Random.Range(0, a.Length);
			GameController.getInstance.dialogue.StartDialogue(a[j]);
        }
    }

    /// <summary>
    /// There is no step check, so this opens the use stage and resets itemIndex from any step.
    /// </summary>
    public void StartUsing()
    {
		step = TutorialSteps.use;
		GameController.getInstance.dialogue.StartDialogue(232);
		itemIndex = 0;
		items[itemIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// Each counted use shows items[itemIndex + 1], so items needs at least useCount + 1 entries.
    /// </summary>
    public void DecreaseUseCount()
    {
        if(useCount <= 0)
        {
            step = TutorialSteps.type;
			items[itemIndex].gameObject.SetActive(false);
            GameController.getInstance.dialogue.StartDialogue(187);
        }
        else
        {
            useCount--;
			items[itemIndex].gameObject.SetActive(false);
			itemIndex++;
			items[itemIndex].gameObject.SetActive(true);
			int[] a = {233, 234, 235, 236, 237, 238, 239, 240, 241, 242};
			int j = Random.Range(0, a.Length);
			GameController.getInstance.dialogue.StartDialogue(a[j]);
        }
    }

    void Update()
    {
        if (rip || !tutorStarted || GameController.getInstance.dialogue.isDialogueActive) return;
        switch (step)
        {
            case TutorialSteps.move:
                {
                    // Holding an allowed key or button returns early. Otherwise Input.anyKey,
                    // which also covers mouse buttons, decides rip.
                    if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || 
                        Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetKey(KeyCode.Escape)) return;
                    rip = Input.anyKey;
                    break;
                }
            case TutorialSteps.jump:
                {
                    // Each later step allows the earlier keys plus its own: Space here, Return and
                    // KeypadEnter for hit, and E for use.
                    if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.Space) ||
                        Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetKey(KeyCode.Escape)) return;
                    rip = Input.anyKey;
                    break;
                }
            case TutorialSteps.hit:
                {
                    if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) ||
                        Input.GetKey(KeyCode.KeypadEnter) || Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetKey(KeyCode.Escape)) return;
                    rip = Input.anyKey;
                    break;
                }
            case TutorialSteps.use:
                {
                    if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.Return) || 
                    Input.GetKey(KeyCode.KeypadEnter) || Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetKey(KeyCode.Escape)) return;
                    rip = Input.anyKey;
                    break;
                }
            case TutorialSteps.type:
                {
                    break;
                }
        }
        // This runs once: from the next frame, rip makes Update return at its first line.
        if (rip)
        {
            GameController.getInstance.dialogue.StartDialogue(189);

        }

    }
}
