/// <summary>
/// The three Google game-services buttons: Login, LeaderBoard and Achievement.
/// </summary>
public enum GoogleGameBtnType {
	Login,
	LeaderBoard,
	Achievement
}
