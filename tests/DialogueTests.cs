/*
 * Checks the dialogue layer: language switching through the menu buttons, the reply Talk.Reply
 * picks for a typed answer, and what the Hints button shows and spends.
 */
using System.Linq;
using Xunit;

public class DialogueTests
{
	[Fact]
	public void SwitchingLanguageChangesLabelsAndLaterSpeech()
	{
		var log = Session.Fresh("click Русский", "screen");
		Assert.Contains("New game label: Новая игра", log);
		Assert.Equal("Боец, готов к инструктажу?", Session.Game.GetNPCSpeech(25).text);
		log = Session.Fresh("click Русский", "click English", "screen");
		Assert.Contains("New game label: New game", log);
		Assert.Equal("Soldier, ready for the briefing?", Session.Game.GetNPCSpeech(25).text);
	}

	[Fact]
	public void AnswersMatchExactlyByPartByLengthByBiographyOrFallBack()
	{
		// Each assertion maps a speech id and typed answer to a reply id; 'what' to speech 25
		// gives 28, the fallback reply, while 'let me skip it' gives 32.
		Assert.Equal(34, Talk.Reply(11, "ASIAN"));
		Assert.Equal(39, Talk.Reply(11, "my mama ate the sausage"));
		Assert.Equal(37, Talk.Reply(11, "a long life", "a long life"));
		Assert.Equal(32, Talk.Reply(25, "let me skip it"));
		Assert.Equal(29, Talk.Reply(187, "abc"));
		Assert.Equal(30, Talk.Reply(187, "ab"));
		Assert.Equal(28, Talk.Reply(25, "what"));
	}

	[Fact]
	public void HintsListTheAnswersReadablyAndSpendOne()
	{
		Session.Fresh();
		var dialogue = Session.Game.dialogue;
		dialogue.StartDialogue(187);
		Host.Run("wait 4");
		Host.Run("click Hints");
		Assert.Equal("Answers: \n1. characters at least 3\n2. any other answer", dialogue.answers.text);
		Assert.Equal(2, dialogue.hintsCount);
		Assert.False(dialogue.hintsButton.activeSelf);
	}
}
