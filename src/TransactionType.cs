/// <summary>
/// How a car is bought: not on sale, with credits, with cash, with credits and cash, or with
/// credits or cash (credits only where cash purchases are not allowed). None comes first, so an
/// unset car counts as not on sale.
/// </summary>
public enum TransactionType
{
	None,
	Coins,
	IAP,
	Multi,
	IapCoins
}
