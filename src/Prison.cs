/*
 * Runs the prison scene once StartGoodEndingTimer enables it. While the thug is alive, it starts a
 * random thug line every thugPhrasesRate seconds; when goodEndingTime has passed, it starts
 * dialogue 135 and stops. Once the thug is down, a policeman speaks: dialogue 139 comes first,
 * then random questions from the list. When rightAnswers reaches rightAnswersToEscape, dialogue
 * 142 ends the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Prison : MonoBehaviour
{
    public Thug thug;
    public float goodEndingTime = 100;
    public int[] thugRandomPhrases;
    public float thugPhrasesRate = 15;
    public float policemanQuestionsRate = 10;
    public List<int> policemanQuestions;
    public int rightAnswersToEscape = 2;
    float goodEndingTimer;
    float thugPhrasesTimer;
    float policemanQuestionsTimer;
    public int rightAnswers;
    bool firstSpeech = true;

    void Start()
    {
    }

    /// <summary>
    /// Both timers count from this call, so the scene's clock starts here and not at load.
    /// </summary>
    public void StartGoodEndingTimer()
    {
        goodEndingTimer = Time.time + goodEndingTime;
        thugPhrasesTimer = thugPhrasesRate + Time.time;
        enabled = true;
    }

    void Update()
    {
        // A dialogue pauses this logic only while the thug lives; afterwards Update keeps running
        // during dialogue so the question timer can be pushed forward.
        if ((GameController.getInstance.dialogue.isDialogueActive && thug.health > 0) || GameController.getInstance.paused || GameController.getInstance.isBetweenScreens)
        {
            return;
        }
        if (thug.health > 0)
        {
            if (goodEndingTimer < Time.time)
            {
                GameController.getInstance.dialogue.StartDialogue(135);
                enabled = false;
            }
            else if (thugPhrasesTimer < Time.time)
            {
                thugPhrasesTimer = thugPhrasesRate + Time.time;
                GameController.getInstance.dialogue.StartDialogue(thugRandomPhrases[UnityEngine.Random.Range(0, thugRandomPhrases.Length)]);
            }
        }
        else if (thug.health <= 0)
        {
            if (rightAnswers >= rightAnswersToEscape)
            {
                GameController.getInstance.dialogue.StartDialogue(142);
                this.enabled = false;
                AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_erudite);
            }
            else if (policemanQuestionsTimer < Time.time && !GameController.getInstance.dialogue.isDialogueActive)
            {
                if (firstSpeech)
                {
                    firstSpeech = false;
                    GameController.getInstance.dialogue.StartDialogue(139);
                    AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_arestant);
                }
                else
                {
                    int rand = policemanQuestions[UnityEngine.Random.Range(0, policemanQuestions.Count)];
                    GameController.getInstance.dialogue.StartDialogue(rand);
                }
            }
            else if (GameController.getInstance.dialogue.isDialogueActive)
            {
                policemanQuestionsTimer = policemanQuestionsRate + Time.time;
            }
        }
    }
}
