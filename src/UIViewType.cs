/// <summary>
/// The screens of the game; each UIViewComponent belongs to one or more of them.
/// </summary>
public enum UIViewType {
	None,
	Title,
	Continue,
	CharacterStore,
	DailyBonus,
	Facebook,
	GameOver,
	IAP,
	Leaderboard,
	MissionReport,
	Mission,
	NotEnoughCoins,
	Options,
	Pause,
	InGame,
	Stats,
	Store,
	Maths,
	Incident,
	LevelSelection,
	MathsReport,
	Privacy,
	Challenge,
	StoreLoading,
	ChangeTheme
}
