using System.Reflection;
using Xunit;
using Xunit.Abstractions;

public class ProgressMenuTests
{
	readonly ITestOutputHelper m_Out;
	public ProgressMenuTests(ITestOutputHelper o) { m_Out = o; }
	static object F(object x, string n) { return x.GetType().GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(x); }

	[Fact]
	public void Scratch()
	{
		foreach (string step in new[] { "0.4", "0.5", "0.6", "0.7" })
		using (var game = new TestGame())
		{
			game.Do("click RunButton", "wait 1");
			int n = 0;
			while (!game.Player.IsDying() && n < 60) { game.Do("swipe up", "wait " + step); n++; }
			m_Out.WriteLine(step + ": jumps " + F(game.Player, "m_TotalJumped") + " d " + game.Player.GetDistanceTravelled() + " destroyed " + F(game.Player, "m_TotalDestroyed"));
			game.Do("wait 12");
			m_Out.WriteLine(game.Do("show NGUI_EndScreen") + game.Errors);
		}
	}
}
