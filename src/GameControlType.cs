/// <summary>
/// A build's control scheme; BuildInfo chooses Swipe over Button.
/// </summary>
public enum GameControlType {
	Swipe,
	Button
}
