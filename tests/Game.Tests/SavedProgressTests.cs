using System.Linq;
using Xunit;
using Xunit.Abstractions;

public class SavedProgressTests
{
	readonly ITestOutputHelper m_Out;
	public SavedProgressTests(ITestOutputHelper o) { m_Out = o; }

	[Fact]
	public void Explore()
	{
		using (var game = new TestGame())
		{
			m_Out.WriteLine(string.Join("|", ObjectiveHandler.ObjectiveGUIObserver.GetActiveObjectives().Select(o => o.CurrentObjective.Description)));
			game.Do("click RunButton");
			float t = 0;
			game.Do("wait 1"); for (int i = 0; i < 12; i++) { game.Do("swipe up", "wait 0.9"); m_Out.WriteLine(game.Do("show RunCounter")); }
			bool ended = game.WaitUntil(() => game.Do("show EndScreenPanel/FacebookButtonPanel").Contains("FacebookButton [button]"), 30);
			m_Out.WriteLine("ended " + ended + " t " + UnityEngine.Time.time);
			m_Out.WriteLine(game.Do("show NGUI_EndScreen"));
			m_Out.WriteLine(game.Errors);
		}
	}
}
