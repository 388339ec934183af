/// <summary>
/// How a car is bought: not on sale, with credits, with cash, or with credits or cash (credits
/// only where cash purchases are not allowed). The garage tile names the last Multi and the buy
/// popup IapCoins; both are the one value. None comes first, so an unset car counts as not on sale.
/// </summary>
public enum TransactionType
{
	None,
	Coins,
	IAP,
	Multi,
	IapCoins = Multi
}
