/*
 * Keeps the companion prefix, checkpoint, player avatar name and biography in PlayerPrefs. Awake
 * registers the singleton and loads at once, so GameController and its dialogue must already exist
 * when this Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoad : MonoBehaviour
{
    private static SaveLoad instance;
    public static SaveLoad getInstance { get { return instance; } }
    bool showHelp;

    SaveLoad()
    {

    }

    void Awake()
    {
        instance = this;
        Load();
    }

    public void Reset()
    {
        // Progress is cleared only after 10 or more deaths; below that this does nothing.
        if (GameController.getInstance.deaths < 10)
        {
            return;
        }
        GameController.getInstance.companionPrefix = string.Empty;
        GameController.getInstance.checkPoint = CheckPoint.none;
    }

    public void Save()
    {
        PlayerPrefs.SetString("prf", GameController.getInstance.companionPrefix);
        PlayerPrefs.SetString("chck", GameController.getInstance.checkPoint.ToString());
        PlayerPrefs.SetString("avt", GameController.getInstance.dialogue.playerAvatar.sprite.name);
        PlayerPrefs.SetString("bio", GameController.getInstance.biography);
    }

    public void Load()
    {
        // An empty or missing key leaves the controller's current value as it is.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("prf")))
        {
            GameController.getInstance.companionPrefix = PlayerPrefs.GetString("prf");
        }
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("chck")))
        {
            // The checkpoint is stored by enum name, so if a CheckPoint member is renamed, an
            // older saved name will not parse.
            GameController.getInstance.checkPoint = (CheckPoint)System.Enum.Parse(typeof(CheckPoint), PlayerPrefs.GetString("chck"));
        }
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("avt")))
        {
            GameController.getInstance.dialogue.SetPlayerAvatar(PlayerPrefs.GetString("avt"));
        }
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("bio")))
        {
            GameController.getInstance.biography = PlayerPrefs.GetString("bio");

        }
    }

    void Update()
    {
    }

    void OnGUI()
    {
    }
}
