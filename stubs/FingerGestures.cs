// Stand-in for FingerGestures' drag gesture: the host fills Phase and hands the gesture to
// DragTrail through SendMessage("OnDrag", gesture).
public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended
}

public class DragGesture
{
	public ContinuousGesturePhase Phase;
}
