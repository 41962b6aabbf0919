using Xunit;

public class JourneyTests {
	[Fact]
	public void CareerLevelOneRunsFromTitleToResult(){
		Start.Menu();
		Assert.True(Host.ChooseCareerLevel(1));
		Assert.True(Host.StartRace());
		Assert.True(Host.Race(120));
		Assert.True(GameController.instance.hasComplete);
		Assert.Equal(GameData.currentMoney.ToString(), UIControlInPlay.instance.lbMoney.text);
		Start.NoExceptions();
	}
}
