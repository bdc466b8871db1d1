/// <summary>
/// Five coin-level achievements, coinslevelone through coinslevelfive, valued 0 to 4.
/// </summary>
public enum AchievementItem {
	coinslevelone,
	coinsleveltwo,
	coinslevelthree,
	coinslevelfour,
	coinslevelfive
}
