/*
 * Runs a chat-style conversation in a scrolling panel. An NPC line is added as a message bubble
 * and typed out by SlowText, which then flips turn and calls NPCSpeechEnd to act on the line's
 * nextAction. That action can wait for a typed reply, chain to another speech id, end the
 * dialogue, or hand off to GameController for a death screen or scene change. When a reply is
 * expected, Enter in Update posts the input as a player bubble, SlowText types it, and
 * PlayerSpeechEnd matches it against the candidate replies to pick the next NPC speech. The
 * current bubble, its Text, turn and bottomPoint are shared between these methods, and Update
 * resizes the newest bubble each frame so the next one stacks beneath it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Dialogue : MonoBehaviour 
{
    public bool         skipText;
    public float        textSpeed;
    public GameObject   npcMessagePrefab;
    public GameObject   playerMessagePrefab;
    public InputField   inputField;
    public RectTransform contentParent;
    public ScrollRect   scroll;
    public GameObject   placeHolder;
    public Text         charactersCount;
    public Image        playerAvatar;
    public Image        npcAvatar;
    public GameObject   hintsButton;
    public Text         hintsCountText;
    public GameObject answersFrame;
    public Text         answers;

    public Sprite[]     npcAvatars;

    /// <summary>
    /// Set when a speech starts and cleared by the ending cases and some death cases in
    /// NPCSpeechEnd.
    /// </summary>
    public bool         isDialogueActive;

    /// <summary>
    /// Remaining uses of SetAnswers; the hints button is hidden once this reaches zero.
    /// </summary>
    public int          hintsCount;

    /// <summary>
    /// Anchored y just below the newest bubble, kept by ResetMessageBoxSize; new bubbles are placed
    /// 50 units under it.
    /// </summary>
    float               bottomPoint;

    public NPCSpeech    npcSpeech;
    /// <summary>
    /// Text and RectTransform of the newest bubble; SlowText writes into this Text and
    /// ResetMessageBoxSize resizes this rect.
    /// </summary>
    Text                text;
    RectTransform       speechRect;
    /// <summary>
    /// Whose line is being typed; SlowText reads it after typing ends to choose between
    /// NPCSpeechEnd and PlayerSpeechEnd.
    /// </summary>
    DialogueTurn        turn;

    /// <summary>
    /// True once the player has pressed Enter for the current prompt, so a second Enter cannot post
    /// another reply.
    /// </summary>
    bool                playerSpeechComplete;

    public bool         showHelp;

    /// <summary>
    /// Candidate replies for the current NPC speech, loaded when its nextAction is player_speech.
    /// </summary>
    List<PlayerSpeech> playerSpeeches = new List<PlayerSpeech>();

	// Use this for initialization
	void Start () 
    {

	
	}

    public void StartDialogue(int speechId)
    {
        gameObject.SetActive(true);

        // Fetches the speech by id from GameController; its avatar name serves both as the speaker
        // label key in SlowText and to pick the NPC portrait.
        npcSpeech = GameController.getInstance.GetNPCSpeech(speechId);

        InstantiateNPCSpech();

        StartCoroutine(SlowText(text, textSpeed, npcSpeech.text, 1f, npcSpeech.npcAvatarName));

        // Runs after StartCoroutine but before SlowText checks turn, which happens only after
        // typing; when chained from NPCSpeechEnd this overrides the playerTurn that SlowText had
        // just set.
        turn = DialogueTurn.npcTurn;

        isDialogueActive = true;

        SetNpcAvatar(npcSpeech.npcAvatarName);
    }

    /// <summary>
    /// Shows a one-off NPC message that is not in the speech data; nextAction end_dialogue makes
    /// NPCSpeechEnd close the conversation once the text is typed.
    /// </summary>
    public void StartARMMessage(string inText)
    {
        gameObject.SetActive(true);
        npcSpeech = new NPCSpeech();
        npcSpeech.id = 0;
        npcSpeech.nextAction = SpeechAction.end_dialogue;
        npcSpeech.npcAvatarName = "character 00";
        npcSpeech.text = inText;

        InstantiateNPCSpech();

        StartCoroutine(SlowText(text, textSpeed, npcSpeech.text, 1f, npcSpeech.npcAvatarName));

        turn = DialogueTurn.npcTurn;

        isDialogueActive = true;

        SetNpcAvatar(npcSpeech.npcAvatarName);
    }

    /// <summary>
    /// Linear scan by sprite name; with no match the portrait stays as it was, and with duplicate
    /// names the last match wins.
    /// </summary>
    public void SetNpcAvatar(string avatar_name)
    {
        for (int i = 0; i < npcAvatars.Length; i++)
        {
            if(avatar_name == npcAvatars[i].name)
            {
                npcAvatar.sprite = npcAvatars[i];
            }
        }
    }

    /// <summary>
    /// Looks the name up in npcAvatars as well, so a player portrait must be one of those sprites.
    /// </summary>
    public void SetPlayerAvatar(string avatar_name)
    {
        print(avatar_name);
        for (int i = 0; i < npcAvatars.Length; i++)
        {
            if (avatar_name == npcAvatars[i].name)
            {
                playerAvatar.sprite = npcAvatars[i];
            }
        }
    }

    /// <summary>
    /// Adds an NPC bubble under the last one with a provisional height of 200 and makes it the
    /// current bubble; ResetMessageBoxSize replaces that height on the next Update.
    /// </summary>
    void InstantiateNPCSpech()
    {
        GameObject obj = Instantiate(npcMessagePrefab);
        speechRect = obj.GetComponent<RectTransform>();
        speechRect.SetParent(contentParent.transform);
        speechRect.anchoredPosition = new Vector2(0, bottomPoint - 50);
        speechRect.sizeDelta = new Vector2(0, 200);
        speechRect.localScale = Vector3.one;

        text = obj.GetComponentInChildren<Text>(true);

        obj.SetActive(true);
    }

    /// <summary>
    /// Adds the player's reply as the current bubble and types it out; the input goes read-only so
    /// inputField.text, which SlowText later passes to PlayerSpeechEnd, stays unchanged meanwhile.
    /// </summary>
    void InstantiatePlayerSpeech(string inputText)
    {
        GameObject obj              = Instantiate(playerMessagePrefab);
        speechRect                  = obj.GetComponent<RectTransform>();
        speechRect.SetParent(contentParent.transform);
        speechRect.anchoredPosition = new Vector2(0, bottomPoint-50);
        speechRect.sizeDelta        = new Vector2(0, 40);
        speechRect.localScale       = Vector3.one;
        text                        = obj.GetComponentInChildren<Text>(true);
        // Overwritten straight away, since SlowText sets the text to the speaker label before its
        // first yield.
        text.text                   = inputText;
        obj.SetActive(true);
        StartCoroutine(SlowText(text, textSpeed, inputText, 1f, string.Empty));

        inputField.readOnly         = true;
    }

    /// <summary>
    /// Acts on the finished NPC line's nextAction. player_speech opens the input, and several cases
    /// chain straight into another fixed speech id. Companion cases record the companion and enable
    /// it in the bar before continuing. Death cases call RIP with a level object and a text key,
    /// often after hiding this panel and sometimes unlocking an achievement. Ending cases reset the
    /// portrait and clear isDialogueActive. A value with no case does nothing, leaving turn at
    /// playerTurn.
    /// </summary>
    void NPCSpeechEnd()
    {
        switch (npcSpeech.nextAction)
        {
            case SpeechAction.player_speech:
                // Unlocks and focuses the input and loads the replies that PlayerSpeechEnd will
                // match for this speech id.
                inputField.readOnly         = false;
                inputField.ActivateInputField();
                playerSpeeches              = GameController.getInstance.GetPlayerSpeeches(npcSpeech.id); 
                playerSpeechComplete        = false;
                break;
            case SpeechAction.start_briefing:
                StartDialogue(0);
                break;
            case SpeechAction.start_bar:
                {
                    StartDialogue(11);
                    break;
                }
            // Hides this panel, then passes RIP the challenge level and its text key.
            case SpeechAction.rip_screen_challenge:
                gameObject.SetActive(false);
                GameController.getInstance.RIP(GameController.getInstance.challengeLevel, "rip_challenge");
                break;
            case SpeechAction.start_challenge:

                isDialogueActive            = false;
                GameController.getInstance.tutorial.StartTutorial();
                break;
            case SpeechAction.start_run:

                // Resets the portrait to the default speaker before asking GameController to run
                // CompleteChallenge between screens with the chapter_2 caption.
                SetNpcAvatar("character 00");

                AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_hard_to_learn);

                GameController.getInstance.InvokeWithBetweenScreens("CompleteChallenge", GameController.getInstance.GetLocString("chapter_2"));

                isDialogueActive            = false;

                break;
            case SpeechAction.rip_screen_bar_ass_seller:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_ass_seller");
                    break;
                }
            case SpeechAction.rip_screen_bar_mercenary:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_mercenary");
                    break;
                }
            case SpeechAction.rip_screen_bar_merchant:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_merchant");
                    break;
                }
            case SpeechAction.start_dialogue_asian:
                {
                    // Stores the companion key in GameController and turns on that companion's
                    // controller before continuing with its first speech.
                    GameController.getInstance.companionPrefix = "asian";

                    GameController.getInstance.barLevel.ActivateCompanion("asian");

                    StartDialogue(60);
                    break;
                }
            case SpeechAction.start_dialogue_trap:
                {
                    GameController.getInstance.companionPrefix = "trap";

                    GameController.getInstance.barLevel.ActivateCompanion("trap");

                    StartDialogue(74);
                    break;
                }
            case SpeechAction.start_dialogue_ass_lover:
                {

                    GameController.getInstance.companionPrefix = "kate";

                    GameController.getInstance.barLevel.ActivateCompanion("kate");

                    StartDialogue(86);
                    break;
                }
            case SpeechAction.end_dialogue:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.bar_rip_asian:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_bar_asian");

                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_fail_asian);
                    break;
                }
            case SpeechAction.complete_companion_asian:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.bar_rip_trap_1:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_bar_trap_1");
                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_fail_trap);
                    break;
                }
            case SpeechAction.bar_rip_trap_2:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_bar_trap_2");

                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_fail_trap);
                    break;
                }
            case SpeechAction.complete_companion_trap:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.bar_rip_kate_1:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_bar_kate_1");
                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_fail_kate);
                    break;
                }
            case SpeechAction.bar_rip_kate_2:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_bar_kate_2");

                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_fail_kate);
                    break;
                }
            case SpeechAction.rip_prison_1:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.prison.gameObject, "rip_prison_1");
                    break;
                }
            case SpeechAction.rip_prison_2:
                {
                    gameObject.SetActive(false);
                    GameController.getInstance.RIP(GameController.getInstance.prison.gameObject, "rip_prison_2");

                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_greben);
                    break;
                }
            case SpeechAction.complete_companion_kate:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.start_zek:
                {
                    GameController.getInstance.InvokeWithBetweenScreens("StartZek", string.Empty, 0f);
                    break;
                }
            case SpeechAction.end_thug_dialogue:
                {
                    // Starts the prison's good-ending timer before closing the dialogue.
                    GameController.getInstance.prison.StartGoodEndingTimer();
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.good_answer:
                {
                    // Counts a correct answer in the prison level; the dialogue then closes.
                    GameController.getInstance.prison.rightAnswers++;
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.end_prison:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    GameController.getInstance.InvokeWithBetweenScreens("CompletePrison", string.Empty, 0f);
                    break;
                }
            case SpeechAction.start_podsobka:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    GameController.getInstance.InvokeWithBetweenScreens("StartPodsobka", string.Empty);
                    break;
                }
            case SpeechAction.start_securitron_fight:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    GameController.getInstance.skolkovo.StartBossFight();
                    break;
                }
            case SpeechAction.skip_securitron_fight:
                {
                    SetNpcAvatar("character 00");
                    isDialogueActive = false;
                    // Turns off the boss fight component and the polygon colliders on it and on
                    // its first child.
                    GameController.getInstance.skolkovo.bossFight.enabled = false;
                    GameController.getInstance.skolkovo.bossFight.GetComponent<PolygonCollider2D>().enabled = false;
                    GameController.getInstance.skolkovo.bossFight.transform.GetChild(0).GetComponent<PolygonCollider2D>().enabled = false;

                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_doctor_todder);

                    break;
                }
            case SpeechAction.start_nuclear:
                {
                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_hard_to_learn);
                    StartDialogue(10);
                    break;
                }
            case SpeechAction.rip_tutorial:
                {
                    print("rip tutorial");
                    GameController.getInstance.RIP(GameController.getInstance.tutorial.gameObject, "rip_tutorial");
                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_uneducable);
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.rip_bar_gorilka:
                {
                    GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_bar_gorilka");
                    isDialogueActive = false;
                    break;
                }
            case SpeechAction.start_podsobka_dialogue:
                SetNpcAvatar("character 00");
                isDialogueActive = false;
                GameController.getInstance.PodsobkaDialogue();
                break;
            case SpeechAction.nny_sex:
                GameController.getInstance.SexScreen();
                break;
            case SpeechAction.vanomas_speech:
                // Goes through GameController's dialogue reference rather than calling
                // StartDialogue directly.
                GameController.getInstance.dialogue.StartDialogue(254);
                break;

            case SpeechAction.vanomas_speech_end:
                GameController.getInstance.dialogue.StartDialogue(255);
                break;
            case SpeechAction.rip_barmen_sousage:
                isDialogueActive = false;
                GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_barmen_sousage");

                break;
            case SpeechAction.rip_barmen_bio:
                GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_barmen_bio");
                isDialogueActive = false;

                break;
            case SpeechAction.rip_barmen_mamka:
                GameController.getInstance.RIP(GameController.getInstance.barLevel.gameObject, "rip_barmen_mamka");
                isDialogueActive = false;

                break;

            case SpeechAction.rip_securitron:
                isDialogueActive = false;
                GameController.getInstance.skolkovo.StartBossFight();

                break;

            case SpeechAction.rip_scientist:
                isDialogueActive = false;
                GameController.getInstance.RIP( GameController.getInstance.bridge.gameObject, "rip_scientist");

                break;
            case SpeechAction.sousage_game:
                isDialogueActive = false;
                SetNpcAvatar("character 00");
                break;

            case SpeechAction.skolkovo_room_complete:
            {
                isDialogueActive = false;
                // Turns off the room's lasers as this dialogue closes.
                GameController.getInstance.skolkovo.skolkovoRooms.DisableLasers();
                break;
            }

            case SpeechAction.rip_wlg:
                isDialogueActive = false;

                GameController.getInstance.RIP(GameController.getInstance.runLevel.gameObject, "rip_wlg");
                break;
            case SpeechAction.rip_nny_1:
                isDialogueActive = false;

                GameController.getInstance.RIP(GameController.getInstance.runLevel.gameObject, "rip_nny_1");
                break;
            

        }
    }

    /// <summary>
    /// Substring test with an explicit comparison mode, used for replies that start with %.
    /// </summary>
    public bool Contains(String source, String toCheck, StringComparison comp)
    {
        return source.IndexOf(toCheck, comp) >= 0;
    }

    /// <summary>
    /// Picks the reply entry that matches the player's input and continues with the NPC speech it
    /// points to. Every entry is checked in order. An exact case-insensitive match stops the
    /// search. Matches of the forms %text (input contains text), #n (input has at least n
    /// characters) and *biography check* (input equals the stored biography) keep scanning, so a
    /// later one replaces an earlier one.
    /// </summary>
    void PlayerSpeechEnd(string inputText)
    {
        PlayerSpeech speech             = null;

        for (int i = 0; i < playerSpeeches.Count; i++)
        {
            
            // Empty entries are excluded here and in the next two tests because indexing text[0]
            // would fail on them.
            if (playerSpeeches[i].text != string.Empty && string.Equals(inputText, playerSpeeches[i].text, StringComparison.InvariantCultureIgnoreCase))
            {
                speech                  = playerSpeeches[i];
                break;
            }
            else if (playerSpeeches[i].text != string.Empty && playerSpeeches[i].text[0] == "%".ToCharArray()[0])
            {

                string subText          = playerSpeeches[i].text;

                subText                 = subText.Substring(1);

                if(Contains(inputText, subText, StringComparison.InvariantCultureIgnoreCase))
                {
                    speech              = playerSpeeches[i];
                }

            }
            else if (playerSpeeches[i].text != string.Empty && playerSpeeches[i].text[0] == "#".ToCharArray()[0])
            {

                string subText          = playerSpeeches[i].text;

                print(subText);

                subText                 = subText.Substring(1);

                print(subText);
                int codeCount           = int.Parse(subText);

                if (inputText.Length >= codeCount)
                {
                    speech              = playerSpeeches[i];
                }

            }
            else if (playerSpeeches[i].text == "*biography check*" && inputText == GameController.getInstance.biography)
            {
                speech = playerSpeeches[i];

            }
            else if (speech == null && playerSpeeches[i].text == string.Empty)
            {
                speech = playerSpeeches[i];
            }

        }

        // speech is dereferenced without a check, so some entry must match for the dialogue to
        // continue.
        npcSpeech                       = GameController.getInstance.GetNPCSpeech(speech.npcNextSpeechId);

        InstantiateNPCSpech();

        StartCoroutine(SlowText(text, textSpeed, npcSpeech.text, 1f, npcSpeech.npcAvatarName));

        turn                            = DialogueTurn.npcTurn;

        // Hides the hint list once a reply has been processed.
        showHelp                        = false;
    }

    /// <summary>
    /// Types text into uiText one character at a time under a speaker label, then flips turn and
    /// hands control to NPCSpeechEnd or PlayerSpeechEnd. While GameController is paused it only
    /// waits frames, so typing resumes where it stopped.
    /// </summary>
    IEnumerator SlowText(Text uiText, float timePerChar, string text, float pauseAfterComplete, string avatar_key)
    {

        string tempText = text;
        string loc      = GameController.getInstance.GetLocString(avatar_key);

        print(loc);

        // The speaker label falls back to a fixed name when the lookup gives nothing.
        if(string.IsNullOrEmpty(loc))
        {
            loc = "Игрок";
        }

        uiText.text = loc + "\n";

        while (tempText.Length > 0)
        {
            if(GameController.getInstance.paused)
            {
                yield return null;
            }
            else
            {
                uiText.text += tempText[0];
                tempText = tempText.Remove(0, 1);
                // Keeps the scroll view at the bottom while the text grows.
                scroll.normalizedPosition = new Vector2(0f, 0);

                // Holding Left Shift skips the per-character wait, leaving one character per
                // frame; otherwise each character costs timePerChar plus a frame.
                if (Input.GetKey(KeyCode.LeftShift))
                {

                }
                else
                {
                    yield return new WaitForSeconds(timePerChar);
                }
                yield return null;
            }

         

        }

        yield return new WaitForSeconds(pauseAfterComplete);

        // turn still names the speaker who just finished. After an NPC line the player is next;
        // after a player line the reply is matched using inputField.text, which is then cleared
        // for the next prompt.
        if (turn == DialogueTurn.npcTurn)
        {
            turn                        = DialogueTurn.playerTurn;
            NPCSpeechEnd();
        }
        else
        {
            turn                        = DialogueTurn.npcTurn;
            PlayerSpeechEnd(inputField.text);
            inputField.text             = string.Empty;
        }
    }


	// Update is called once per frame
	void Update () 
    {
        ResetMessageBoxSize();
        EnterPlayerSpeech();
        charactersCount.text                = inputField.text.Length.ToString() ;

        // The hints button shows only while hints remain, a typed reply is awaited and not yet
        // sent, and the list is not already open.
        if(hintsCount > 0 && npcSpeech.nextAction == SpeechAction.player_speech && turn == DialogueTurn.playerTurn && !playerSpeechComplete && !showHelp)
        {
            hintsCountText.text             = GameController.getInstance.GetLocString("answ_hints") + " " + hintsCount.ToString();
            hintsButton.SetActive(true);
        }
        else
        {
            hintsButton.SetActive(false);
        }

        answersFrame.SetActive(showHelp);
	}

    /// <summary>
    /// Spends one hint and lists every candidate reply numbered from 1, each shown by its matching
    /// rule: any text, contains a fragment, a minimum length, the stored biography or the literal
    /// reply. Entries are joined with newlines, none after the last.
    /// </summary>
    public void SetAnswers()
    {
        showHelp                            = true;
        hintsCount--;

        answers.text = GameController.getInstance.GetLocString("answ_variants") + " \n";

        for (int i = 0; i < playerSpeeches.Count; i++)
        {
            // Tested before the % check so that text[0] is never read for an empty entry.
            if(playerSpeeches[i].text == string.Empty)
            {
                answers.text                +=  ((i+1)).ToString() + ". " + GameController.getInstance.GetLocString("answ_any");
            }
            else if(playerSpeeches[i].text[0] == "%".ToCharArray()[0])
            {
                string subText              = playerSpeeches[i].text;
                subText                     = subText.Substring(1);

                answers.text                +=  ((i+1)).ToString() + ". " + GameController.getInstance.GetLocString("answ_contains") + " "  + subText;
            }
            else if(playerSpeeches[i].text == "*biography check*")
            {
                answers.text += ((i+1)).ToString() + ". " + GameController.getInstance.biography;
            }
            else if (playerSpeeches[i].text != string.Empty && playerSpeeches[i].text[0] == "#".ToCharArray()[0])
            {

                string subText = playerSpeeches[i].text;
                subText = subText.Substring(1);

                answers.text += ((i + 1)).ToString() + ". " + GameController.getInstance.GetLocString("answ_count") + subText;
            }
            else
            {
                answers.text += ((i + 1)).ToString() + ". " + playerSpeeches[i].text;
            }

            if (playerSpeeches.Count-1 > i)
            {
                answers.text                += "\n";
            }

        }

    }



    /// <summary>
    /// Fits the current bubble to its text plus 20 and moves bottomPoint under it. For a bubble at
    /// y -50 with 100-high text, the bubble becomes 120 high, bottomPoint -150 and the content 170
    /// high, so the next bubble goes at -200.
    /// </summary>
    void ResetMessageBoxSize()
    {
        if(speechRect != null && text != null)
        {
            speechRect.sizeDelta        = new Vector2(0, text.rectTransform.sizeDelta.y+20);

            bottomPoint = speechRect.anchoredPosition.y - text.rectTransform.sizeDelta.y;

            contentParent.sizeDelta     = new Vector2(0, -bottomPoint + 20);
        }
    }


    /// <summary>
    /// Posts the typed reply on Return, only when not paused, a reply is awaited, it is the
    /// player's turn and nothing has been sent for this prompt yet.
    /// </summary>
    void EnterPlayerSpeech()
    {
        if(!GameController.getInstance.paused)
        {
            if (Input.GetKeyDown(KeyCode.Return) && npcSpeech != null && npcSpeech.nextAction == SpeechAction.player_speech && turn == DialogueTurn.playerTurn && !playerSpeechComplete)
            {
                InstantiatePlayerSpeech(inputField.text);
                playerSpeechComplete = true;

            }
        }


    }

    /// <summary>
    /// Parameterless wrapper that opens speech 271; VolochaiLetter does the same for 318.
    /// </summary>
    public void SkolkovoTable()
    {
        StartDialogue(271);
    }

    public void VolochaiLetter()
    {
        StartDialogue(318);
    }

}
