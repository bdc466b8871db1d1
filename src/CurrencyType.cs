/// <summary>
/// How a price is paid; BuildInfo prices every character in Coins.
/// </summary>
public enum CurrencyType {
	Coins,
	IAP
}
