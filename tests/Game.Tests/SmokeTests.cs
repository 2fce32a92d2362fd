using Xunit;

public class SmokeTests
{
	[Fact]
	public void Boots_and_runs()
	{
		using (var game = new TestGame())
		{
			Assert.True(game.Do("show").Contains("RunButton"), game.Errors + game.Log);
			game.Do("click RunButton", "wait 6");
			Assert.True(game.Player.GetDistanceTravelled() > 10);
			Assert.Equal("", game.Errors);
		}
		using (var game = new TestGame())
		{
			game.Do("click RunButton", "wait 6");
			Assert.True(game.Player.GetDistanceTravelled() > 10, game.Errors.Substring(0, System.Math.Min(3000, game.Errors.Length)));
			Assert.Equal("", game.Errors);
		}
	}
}
