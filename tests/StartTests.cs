using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TablesLoadAndTheStartWindowShowsLocalizedLabels()
	{
		var log = Session.Fresh("screen");
		Assert.Contains("screens: GameController, SteamManager, startWindow", log);
		Assert.Contains("New game label: New game", log);
		Assert.Equal("Chapter 1. Briefing", Session.Game.GetLocString("chapter_1"));
	}
}
