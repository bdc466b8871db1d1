/// <summary>
/// The values MenuController publishes to the interface; the prefix names the boxed type.
/// </summary>
public enum UIPropertyType {
	float_CoinComboBonusRequirement,
	float_CoinsToNextStarSegment,
	string_Coins,
	string_Score,
	string_TopScore,
	string_TopScoreWithSpin,
	string_TopScoreWithSwing,
	string_TopScoreWithTwirl,
	string_Multiplier,
	int_Distance,
	string_HealthHelm,
	string_HealthShield,
	string_HealthBoots,
	bool_StarTop,
	bool_StarCentre,
	bool_StarBottom,
	bool_Boost1000Button,
	bool_Boost2500Button,
	bool_ResurrectButton,
	string_ContinuePrice,
	string_OwnedCoins,
	bool_HasContinues,
	bool_HasGameCentre,
	bool_HasMunerisOffers,
	string_MathsCorrect,
	string_MathsAccuracy
}
