using UnityEngine;

/// <summary>
/// Sits on TouchInput beside a TapRecognizer and a SwipeRecognizer. Each gesture they send, and
/// each arrow key (a swipe) or space (a tap) read in UpdateKeys, stays latched until reset.
/// </summary>
public class InputHandler : MonoBehaviour
{
    bool m_SwipedUp;
    bool m_SwipedDown;
    bool m_SwipedLeft;
    bool m_SwipedRight;
    bool m_Tapped;

    /// <summary>
    /// Sent by the TapRecognizer once it has counted its RequiredTaps.
    /// </summary>
    void OnTap(TapGesture a_Gesture)
    {
        m_Tapped = true;
    }

    void OnSwipe(SwipeGesture a_Gesture)
    {
        switch (a_Gesture.Direction)
        {
            case FingerGestures.SwipeDirection.Up: m_SwipedUp = true; break;
            case FingerGestures.SwipeDirection.Down: m_SwipedDown = true; break;
            case FingerGestures.SwipeDirection.Left: m_SwipedLeft = true; break;
            case FingerGestures.SwipeDirection.Right: m_SwipedRight = true; break;
        }
    }

    public void UpdateKeys()
    {
        m_SwipedUp |= Input.GetKeyDown(KeyCode.UpArrow);
        m_SwipedDown |= Input.GetKeyDown(KeyCode.DownArrow);
        m_SwipedLeft |= Input.GetKeyDown(KeyCode.LeftArrow);
        m_SwipedRight |= Input.GetKeyDown(KeyCode.RightArrow);
        m_Tapped |= Input.GetKeyDown(KeyCode.Space);
    }

    public void Reset()
    {
        m_SwipedUp = m_SwipedDown = m_SwipedLeft = m_SwipedRight = m_Tapped = false;
    }

    public bool SwipedUp() { return m_SwipedUp; }
    public bool SwipedDown() { return m_SwipedDown; }
    public bool SwipedLeft() { return m_SwipedLeft; }
    public bool SwipedRight() { return m_SwipedRight; }
    public bool Tapped() { return m_Tapped; }

    public void ResetJump() { m_SwipedUp = false; }
    public void ResetDash() { m_Tapped = false; }
    public void ResetPileDriveAndSlide() { m_SwipedDown = false; }
}
