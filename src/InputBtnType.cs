/// <summary>
/// The four directions an input button stands for.
/// </summary>
public enum InputBtnType {
	Up,
	Down,
	Right,
	Left
}
