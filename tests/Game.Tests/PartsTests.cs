using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTests
{
	[Fact]
	public void Scratch()
	{
		var w = new StringWriter();
		using (var game = new TestGame())
		{
			game.Do("click RunButton", "wait 4");
			Transform cam = MainCameraBehaviour.Instance.transform;
			MainCameraBehaviour.Instance.Shake(0.45f, 0.9f);
			for (int i = 0; i < 20; i++)
			{
				game.Do("wait 0.0333");
				Quaternion q = cam.rotation;
				w.WriteLine(i + " " + q.x + " " + q.y + " " + q.z + " " + q.w + " pos " + cam.position + " shaking " + MainCameraBehaviour.Instance.IsShaking());
			}
			game.Do("wait 1");
			Quaternion r = cam.rotation;
			w.WriteLine("after " + r.x + " " + r.y + " " + r.z + " " + r.w);
			w.WriteLine(game.Errors);
		}
		File.WriteAllText("/tmp/g4/parts.txt", w.ToString());
	}
}
