/// <summary>
/// Four leaderboards: the total score and the swing, spin and twirl scores.
/// </summary>
public enum LeaderboardItem {
	TotalScore,
	SwingScore,
	SpinScore,
	TwirlScore
}
