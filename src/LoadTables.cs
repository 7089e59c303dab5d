/*
 * Parses three semicolon-separated text assets into GameController's player speeches, NPC speeches
 * and localization table for a chosen language, then refreshes the localized UI setters. Each
 * table is cleared before loading, the first line is skipped as a header, and the language picks
 * which column holds the text.
 */
using UnityEngine;

public class LoadTables : MonoBehaviour 
{
	//Text files
	public TextAsset playerSpeechesTable;
	public TextAsset npcSpeechesTable;
	public TextAsset localization;

    public LocalizationTextes locTextes;
    public int language;
    public bool startAfterLoad;

	void Start()
    {
        // Tables are loaded before the optional start window, so the window can read localized
        // texts.
        ResetTextes(language);
        if(startAfterLoad)
            GameController.getInstance.ShowStartWindow();
    }

    public void ResetTextes (int lang)
    {
        language = lang;

        LoadLocalizationTable(language);
        LoadNPCSpeechTable(language);
        LoadPlayerSpeechTable(language);
        // Runs after all three tables are reloaded, so the setters read the new language's values.
        locTextes.RefreshSetters();
    }

	private void LoadPlayerSpeechTable(int language = 0)
    {
        GameController.getInstance.playerSpeeches.Clear();
		// Lines are split on the newline character only; a carriage return from CRLF line endings
		// stays at the end of the last field.
		string[] tableData = playerSpeechesTable.text.Split("\n"[0]);
		for(int i = 1; i < tableData.Length; i++)
        {
			string[] row = tableData[i].Split(";"[0]);
			// Rows with fewer than two fields or an empty second field are skipped; other rows
			// need numeric fields 0, 1 and 3, or int.Parse throws.
			if(row.Length < 2 || string.IsNullOrEmpty(row[1]))
            {
				continue;
			}

            PlayerSpeech speech = new PlayerSpeech();
			speech.id = int.Parse(row[0]);
			speech.npcSpeechId = int.Parse(row[1]);
            if(language == 1)
            {
                speech.text = row[2];
            }
            else if(language == 0)
            {
				// Language 0 reads field 5, so such rows need at least six fields; any language
				// other than 0 or 1 leaves the speech text unset.
				speech.text = row[5];
            }
			speech.npcNextSpeechId = int.Parse(row[3]);

            GameController.getInstance.playerSpeeches.Add(speech);
		}
	}
	
	private void LoadNPCSpeechTable(int language = 0)
    {
        GameController.getInstance.npcSpeeches.Clear();

		string[] tableData = npcSpeechesTable.text.Split("\n"[0]);
		for(int i = 1; i < tableData.Length; i++)
        {
			string[] row = tableData[i].Split(";"[0]);
			if(string.IsNullOrEmpty(row[0]))
            {
				continue;
			}

            NPCSpeech speech = new NPCSpeech();
			speech.id = int.Parse(row[0]);
			// The second field must be the exact name of a SpeechAction member, or Enum.Parse
			// throws.
			speech.nextAction = (SpeechAction)System.Enum.Parse(typeof(SpeechAction), row[1]);
			if(language == 1)
            {
                speech.text = row[2];
            }
            else if(language == 0)
            {
				speech.text = row[4];
            }
            speech.npcAvatarName = row[3];

			GameController.getInstance.npcSpeeches.Add(speech);
		}
	}

	private void LoadLocalizationTable(int language = 0)
    {
		GameController.getInstance.localization.Clear();

		string[] tableData = localization.text.Split("\n"[0]);
		for(int i = 1; i < tableData.Length; i++)
		{
			string[] row = tableData[i].Split(";"[0]);
			if(string.IsNullOrEmpty(row[0]))
			{
				continue;
			}

			string key = string.Empty;
			string value = string.Empty;
			// Language 1 reads the value from field 1 and language 0 from field 2; the key is
			// always field 0.
			if(language == 1)
			{
				key = row[0];
				value = row[1];
			}
			else if(language == 0)
			{
				key = row[0];
				value = row[2];
			}

			GameController.getInstance.localization.Add(key, value);
		}
	}


}
