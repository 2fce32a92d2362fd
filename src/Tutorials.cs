/// <summary>
/// Game's tutorial state and the step whose gesture it waits for.
/// </summary>
public enum Tutorials
{
    WaitingToStart,
    Nothing,
    InTutorial,
    Introduction,
    Strafe,
    Jump,
    DoubleJump1,
    DoubleJump2,
    PileDrive1,
    PileDrive2,
    Slide,
    Dash,
    Kite,
    EndOfTutorial
}
