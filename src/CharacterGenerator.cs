/*
 * Drives the character-creation screen. Start spawns 36 skill rows from abilityPrefab. Each row
 * gets a name from the localization table and a random value, and all rows are kept in skills so
 * RefreshSkillsNames can relabel them by index later. Button handlers step the avatar and the age
 * within fixed bounds and refresh their labels, while Update mirrors the skill points and the
 * biography length every frame. CompleteGeneration copies the biography and the chosen avatar
 * sprite into GameController, then asks it to run the next screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterGenerator : MonoBehaviour {

    public GameObject abilityPrefab;
    public RectTransform abilitiesParent;
    public int skillPoints;
    public Text skillPointsText;
    public Text ageText;
    public Text avatarIndexText;
    public InputField biography;
    public Text charactersLeft;
    public Text yesButton;
    public Image playerAvatar;
    public Sprite[] playerAvatars;

    public List<Skill> skills;

    private int avatarIndex;
    private bool complete;
    /// <summary>
    /// Lower bound of the age range; IncrAge and DecrAge keep age between 12 and 80 inclusive.
    /// </summary>
    private int age = 12;

	// Use this for initialization
	void Start () 
    {

        int skillCount = 0;

        string locString = string.Empty;


        // 18 rows by 2 columns gives 36 skills keyed skill_0 to skill_35, since skillCount equals
        // 2*i + j; for example i = 2, j = 1 sits at (785, -58) with key skill_5.
        for (int i = 0; i < 18; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                GameObject obj              = Instantiate(abilityPrefab);
                RectTransform rect          = obj.GetComponent<RectTransform>();
                rect.SetParent(abilitiesParent.transform);
                rect.anchoredPosition       = new Vector2(785*j, i*(-29));
                rect.localScale             = Vector3.one;
                Skill skill                 = obj.GetComponent<Skill>();

                locString = string.Empty;

                GameController.getInstance.localization.TryGetValue("skill_" + skillCount, out locString);

                skill.name.text = locString;
                // The integer overload of Random.Range excludes its upper bound, so values run
                // from 20 to 34.
                skill.skill                 = Random.Range(20,35);
                skill.abilityPercent.text   = skill.skill.ToString();

                obj.SetActive(true);
                skills.Add(skill);
                skillCount++;
            }
        }

	}

    public void RefreshSkillsNames()
    {
        // Index i matches the key used in Start only because skills is filled in the same
        // row-major order there.
        for (int i = 0; i < skills.Count; i++)
        {
            string locString            = string.Empty;

            GameController.getInstance.localization.TryGetValue("skill_" + i, out locString);

            skills[i].name.text         = locString;
        }
    
    }

    public void NextAvatar()
    {
        // Stops at the last sprite; the label shows a 1-based number, so index 0 displays 1.
        if (avatarIndex < (playerAvatars.Length - 1))
        {
            avatarIndex++;
            playerAvatar.sprite         = playerAvatars[avatarIndex];

            avatarIndexText.text        = (avatarIndex + 1).ToString();
        }
    }

    public void PrevAvatar()
    {
        if (avatarIndex > 0)
        {
            avatarIndex--;
            playerAvatar.sprite = playerAvatars[avatarIndex];
            avatarIndexText.text = (avatarIndex + 1).ToString();
        }

    }

    public void IncrAge()
    {
        if (age < 80)
        {
            age++;
            ageText.text = age.ToString();
        }
    }

    public void DecrAge()
    {
        if(age > 12)
        {
            age--;
            ageText.text = age.ToString();
        }
    }

	
	// Update is called once per frame
	void Update () 
    {

        skillPointsText.text        = skillPoints.ToString();

        if(biography.text.Length < 140)
        {
            yesButton.color = Color.gray;
        }
        else
        {
            yesButton.color = Color.white;
        }

        charactersLeft.text = GameController.getInstance.GetLocString("character") + biography.text.Length.ToString() + "/140";

        if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if(Input.GetKeyDown(KeyCode.C))
            {
                AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_smart_move);
            }
        }

	}


    public void CompleteGeneration()
    {
        // Returns early while the biography is under 140 characters, unless complete has already
        // been set by an earlier call.
        if(biography.text.Length < 140 && !complete)
        {
            return;
        }

        complete                                = true;
        GameController.getInstance.biography    = biography.text;
        GameController.getInstance.dialogue.playerAvatar.sprite = playerAvatar.sprite;

        GameController.getInstance.InvokeWithBetweenScreens("CompleteCharacterGeneration", string.Empty, 0);
    }

}
