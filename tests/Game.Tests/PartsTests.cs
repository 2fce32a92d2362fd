/*
 * Checks separate game parts one at a time: the text-file parser, the fading spheres, ground
 * scrolling with hover and stretch scaling, the iOS bridge objects, the camera shake after a pile
 * drive, how touches are split between buttons and gestures, and widget lookups. Every test except
 * the parser test runs inside a TestGame that is disposed at the end and advances frames with
 * game.Do waits. Most of them finish by requiring that game.Errors is empty.
 */
using UnityEngine;
using Xunit;

public class PartsTests
{
	[Fact]
	public void Text_file_rows_tokens_and_reads()
	{
		// Empty input gives null rather than a file with no rows.
		Assert.Null(TextFileParser.ParseText(""));
		// Row one holds Hunny, a quoted token that keeps its double space, 3, 1.5 and false, and
		// the trailing // note is dropped. The blank line and the line holding only a note give no
		// row. Row two holds 0, yes and a quoted string with escaped quotes.
		TextFile file = TextFileParser.ParseText("Hunny \"Big  Boss\" 3 1.5 false // note\r\n\r\n// only a note\n0 yes \"say \\\"hi\\\"\"");
		Assert.True(file.NextRow());
		Assert.False(file.IsNext("Lali"));
		// A failed IsNext consumes nothing, and the match ignores case. A match consumes the
		// token, because GetString then reads the one after it.
		Assert.True(file.IsNext("HUNNY"));
		Assert.Equal("Big  Boss", file.GetString());
		Assert.Equal(3, file.GetInt());
		Assert.Equal(1.5f, file.GetFloat());
		Assert.False(file.GetBool());
		Assert.False(file.HasNext());
		Assert.True(file.NextRow());
		// 0 reads as false and yes reads as true.
		Assert.False(file.GetBool());
		Assert.True(file.GetBool());
		Assert.Equal("say \"hi\"", file.GetString());
		Assert.False(file.NextRow());
	}

	[Fact]
	public void Spheres_grow_fade_away_and_clear()
	{
		using (var game = new TestGame())
		{
			MongoBalls.Create(new Vector3(1, 2, 3), 1, 5);
			GameObject ball = GameObject.Find("Sphere");
			game.Do("wait 0.1");
			Assert.Null(ball.collider);
			MongoBalls.UpdateBalls(0.1f);
			Assert.Equal(3.1f, ball.transform.localScale.x, 3);
			Assert.Equal(0.325f, ball.renderer.material.color.a, 3);
			MongoBalls.UpdateBalls(0.2f);
			MongoBalls.Create(Vector3.zero, 1, 5);
			// ClearBallz removes both the grown sphere and the one just made, so after the frame
			// no Sphere is left to find.
			Helper.ClearBallz();
			game.Do("wait 0.1");
			Assert.Null(GameObject.Find("Sphere"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Ground_scrolls_hover_scales_and_ui_stretches()
	{
		using (var game = new TestGame())
		{
			GameObject ground = new GameObject("Ground");
			ground.AddComponent<MeshRenderer>();
			ground.transform.localScale = new Vector3(20, 1, 1);
			ground.renderer.material.mainTextureScale = new Vector2(4, 1);
			ScrollingGround scrolling = ground.AddComponent<ScrollingGround>();
			GameObject button = new GameObject("Hover");
			GameObject stretched = new GameObject("Stretched");
			stretched.transform.localScale = button.transform.localScale = new Vector3(2, 1, 1);
			button.AddComponent<TBHoverChangeScale>();
			stretched.AddComponent<UI_HackStrectch>();
			game.Do("wait 0.1");
			scrolling.Scroll(10);
			scrolling.Scroll(5);
			Assert.Equal(-0.3f, ground.renderer.material.mainTextureOffset.x, 4);
			button.SendMessage("OnFingerHover", new FingerHoverEvent { Phase = FingerHoverPhase.Enter });
			// A second Enter without an Exit does not scale again: (2,1,1) times 1.5 gives
			// (3,1.5,1.5), not 2.25 times the start.
			button.SendMessage("OnFingerHover", new FingerHoverEvent { Phase = FingerHoverPhase.Enter });
			Assert.Equal(new Vector3(3, 1.5f, 1.5f), button.transform.localScale);
			button.SendMessage("OnFingerHover", new FingerHoverEvent { Phase = FingerHoverPhase.Exit });
			// Exit restores the scale the button had before the first Enter.
			Assert.Equal(new Vector3(2, 1, 1), button.transform.localScale);
			// At 1280×720 this is 2 × 1.5 × 1280 / 720 ≈ 5.333.
			Assert.Equal(2 * 1.5f * Screen.width / Screen.height, stretched.transform.localScale.x, 4);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Ios_bridges_log_on_iphone_only()
	{
		using (var game = new TestGame())
		{
			Assert.Null(GameObject.Find("FK_External_iOS_Core"));
			Assert.DoesNotContain("LogApp", game.Log);
			// The platform is iPhone only while the core component is added and its first frame
			// runs; finally restores Android even if either step throws.
			Application.platform = RuntimePlatform.IPhonePlayer;
			try
			{
				new GameObject("Core").AddComponent<FK_External_iOS_Core>();
				game.Do("wait 0.1");
			}
			finally { Application.platform = RuntimePlatform.Android; }
			Assert.NotNull(GameObject.Find("Core"));
			FK_Cloud_iOS.Init();
			FK_Cloud_iOS.SaveDatas("data", 7);
			FK_Cloud_iOS.LoadDatas();
			Assert.NotNull(GameObject.Find("_FK_iOS_Cloud").GetComponent<FK_Cloud_iOS_Listener>());
			// Each bridge logs LogApp first, then the cloud save and load follow in call order;
			// carriage returns are stripped before comparing.
			Assert.Contains("FK_InAppPurchase_iOS.LogApp();\nFK_Social_iOS.LogApp();\nFK_Cloud_iOS.LogApp();\nFK_Cloud_iOS.SaveDatas(data, 7);\nFK_Cloud_iOS.LoadDatas();", game.Log.Replace("\r", ""));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Pile_drive_landing_shake_turns_the_camera()
	{
		using (var game = new TestGame())
		{
			// Starts a run, jumps after 3 s and swipes down 0.3 s later to pile drive; the landing
			// is what should start the shake.
			game.Do("click RunButton", "wait 3", "swipe up", "wait 0.3", "swipe down");
			Assert.True(game.WaitUntil(() => MainCameraBehaviour.Instance.IsShaking(), 2));
			Quaternion before = MainCameraBehaviour.Instance.transform.rotation;
			game.Do("wait 0.1");
			// Within 0.1 s the shaking camera must turn by more than 0.01 degrees.
			Assert.True(Quaternion.Angle(before, MainCameraBehaviour.Instance.transform.rotation) > 0.01f);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void A_touch_on_a_button_is_kept_from_the_gestures()
	{
		using (var game = new TestGame())
		{
			game.Do("click RunButton", "wait 3");
			// The dash button's collider as the UI camera (orthographic, 5 units to half the screen height) sees it.
			Vector3 spot = GameObject.Find("DashButton").collider.bounds.center * (Screen.height / 10f);
			Vector2 touch = new Vector2(Screen.width / 2 + spot.x, Screen.height / 2 + spot.y);
			// Two taps on the button, fed straight into the gesture system, must not count as the
			// double tap that dashes; the host's own taps, made elsewhere, do.
			FingerGestures.FeedTap(touch);
			FingerGestures.FeedTap(touch);
			game.Do("wait 0.1");
			Assert.False(game.Player.IsDashing());
			game.Do("tap", "tap");
			Assert.True(game.Player.IsDashing());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Widget_lookups_of_missing_names_log_and_give_null()
	{
		using (var game = new TestGame())
		{
			// A missing name gives null, and the log records which name, type and parent could not
			// be found.
			Assert.Null(NGUI_Utility.FindWidget<UILabel>("NoSuchWidget"));
			Assert.Null(NGUI_Utility.FindWidgetIncludeInactive<UILabel>("NoSuchWidget", GameObject.Find("NGUI_InGameHud")));
			Assert.Contains("Could not find GameObject NoSuchWidget", game.Log);
			Assert.Contains("Could not find Widget of type UILabel in GameObject NoSuchWidget child to NGUI_InGameHud", game.Log);
		}
	}
}
