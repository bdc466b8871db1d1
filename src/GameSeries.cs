/// <summary>
/// The game series a build belongs to; BuildInfo sets EinsteinBoy_Run.
/// </summary>
public enum GameSeries {
	Tintin,
	AstroBoy_Run,
	MegaMan_Run,
	EinsteinBoy_Run
}
