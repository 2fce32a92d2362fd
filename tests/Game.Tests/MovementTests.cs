using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MovementTests
{
	readonly ITestOutputHelper m_Out;
	public MovementTests(ITestOutputHelper o) { m_Out = o; }

	static object F(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

	string State(TestGame g)
	{
		Player p = g.Player;
		return string.Format("pos={0} track={1} grounded={2} kite={3} speed={4:0.0} gs={5:0.0} yvel={6:0.0} energy={7:0.0} dash={8:0.00} slide={9:0.00} danger={10:0.0} pd={11} anim={12} dying={13} del={14} dist={15:0.0} below={16}",
			p.GetPosition(), F(p, "m_CurrentTrack"), p.IsGrounded(), F(p, "m_IsUsingKite"), p.GetSpeed(), g.Game.CurrentSpeed, F(p, "m_YVel"), F(p, "m_Energy"), F(p, "m_DashTime"), F(p, "m_SlideTime"), p.DangerTime, p.PileDrived(), Anim(p), p.IsDying(), F(p,"m_WhenToRestartDelegate") == null ? "" : ((Delegate)F(p,"m_WhenToRestartDelegate")).Method.Name, p.GetDistanceTravelled(), Below(p));
	}
	static string Below(Player p)
	{
		string s = "";
		for (int dx = -2; dx <= 10; dx += 2)
		{
			RaycastHit h;
			s += Physics.Raycast(new Ray(p.GetPosition() + new Vector3(dx, 30, 0), Vector3.down), out h, 100, 1 << 8) ? h.point.y.ToString("0.#") + "/" : "-/";
		}
		return s;
	}
	static string Anim(Player p)
	{
		GameObject v = (GameObject)F(p, "m_VisualRep");
		string s = "";
		foreach (string n in new[] { "Run", "JumpStill", "KiteUp", "KiteFloat", "KiteDown", "Sliding", "ThreePointLanding", "GroundDash", "DashUp", "KiteDash", "Tumbling", "StrafeLeft", "StrafeRight" })
			if (v.animation.IsPlaying("CH_" + p.ActiveAvatar.AvatarType + "=" + n)) s += n + ",";
		return s;
	}

	[Fact]
	public void Explore()
	{
		using (var g = new TestGame())
		{
			g.Do("click RunButton", "wait 3");
			m_Out.WriteLine(State(g));
			foreach (string c0 in Environment.GetEnvironmentVariable("G2CMDS").Split(';'))
			for (int r = 0; r < (c0.StartsWith("*") ? int.Parse(c0.Substring(1, c0.IndexOf(' ') - 1)) : 1); r++)
			{
				string c = c0.StartsWith("*") ? c0.Substring(c0.IndexOf(' ') + 1) : c0;
				if (c == "filter") { RaycastHit h; Ray ray = UICamera.FindCameraForLayer(16).camera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)); m_Out.WriteLine("  filter " + Physics.Raycast(ray, out h, Mathf.Infinity, 1 << 16) + " " + (h.collider == null ? "" : h.collider.name + " " + h.collider.gameObject.activeInHierarchy)); continue; }
				if (c == "objs") { foreach (RoofObject o in UnityEngine.Object.FindObjectsOfType(typeof(RoofObject))) if (o.gameObject.activeInHierarchy && o.transform.position.x < 120) m_Out.WriteLine("  obj " + o.name + " " + o.transform.position + " col=" + (o.collider != null && o.collider.enabled)); continue; }
				m_Out.WriteLine("> " + c + "  -> " + g.Do(c).Trim());
				m_Out.WriteLine(State(g));
			}
			m_Out.WriteLine("ERR: " + g.Errors); if (Environment.GetEnvironmentVariable("G2LOG") != null) m_Out.WriteLine(g.Log);
		}
	}
}
