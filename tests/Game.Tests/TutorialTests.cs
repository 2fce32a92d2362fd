using System;
using System.IO;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void Scratch()
	{
		var w = new StringWriter();
		using (var game = new TestGame(false))
		{
			foreach (string c in File.ReadAllLines("/tmp/g4/cmds.txt"))
			{
				string[] p = c.Split(' ');
				int n = p[0] == "wait" ? (int)Math.Round(float.Parse(p[1]) * 30) : 1;
				w.WriteLine("> " + c + "   " + game.Do(p[0] == "wait" ? "wait 0" : c).Replace("\n", " | "));
				Tutorials last = game.Game.GetTutorialType();
				for (int i = 0; i < n - (p[0] == "wait" ? 0 : 1); i++)
				{
					game.Do("wait 0.0333");
					Tutorials t = game.Game.GetTutorialType();
					if (t != last) { w.WriteLine("  f" + i + " " + t + " x=" + game.Player.GetDistanceTravelled() + " v=" + game.Player.GetSpeed() + " g=" + game.Player.IsGrounded()); last = t; }
				}
			}
			w.WriteLine("errors: " + game.Errors);
		}
		File.WriteAllText("/tmp/g4/trace.txt", w.ToString());
	}
}
