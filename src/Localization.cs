/*
 * Serializable dialogue data: NPC lines keyed by id, and player replies linked to the NPC line
 * they answer and to the NPC line that follows.
 */
using UnityEngine;

[System.Serializable]
public class QuestionAnswerPair
{
	public string question;
	public string answer;
}

[System.Serializable]
public class NPCSpeech
{
	public int id;
	public SpeechAction nextAction;
	public string text;
	public string npcAvatarName;
}

[System.Serializable]
public class PlayerSpeech
{
	public int id;
	public int npcSpeechId;
	public string text;
	public int npcNextSpeechId;
}
