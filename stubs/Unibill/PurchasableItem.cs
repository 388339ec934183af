// Stand-in for the Unibill in-app billing plugin: one store item (PurchasableItem) and its
// PurchaseType, as read from catalogue.txt. The stand-in has no localisation, so the localized
// texts are the catalogue's.
public enum PurchaseType
{
	Consumable,
	NonConsumable
}

public class PurchasableItem
{
	public PurchasableItem(string id, PurchaseType type, string price, string name, string description)
	{
		Id = id;
		PurchaseType = type;
		localizedPriceString = price;
		this.name = name;
		this.description = description;
	}

	public string Id { get; private set; }
	public PurchaseType PurchaseType { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }
	public string localizedPriceString { get; private set; }
	public string localizedDescription { get { return description; } }
	public bool AvailableToPurchase { get { return true; } }
}
