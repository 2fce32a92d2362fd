/// <summary>
/// The tutorial prompts the HUD can show.
/// </summary>
public enum GUITutorialTypes
{
	Intro,
	Outro,
	Strafe,
	Jump,
	DoubleJump,
	PileDrive,
	Slide,
	Dash,
	Kite
}
