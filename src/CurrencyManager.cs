using Unibill;
using UnityEngine;

/// <summary>
/// The player's credits, which are Unibill's virtual currency "Credits", and cash purchases. It
/// starts Unibill and hands each purchase result to the code that applies it: cars and paints
/// bought from the store dialogs go to PurchaseManager, purchases started through BuyIAP go back to
/// ControlScript, failures and restores open their popups.
/// </summary>
public class CurrencyManager : MonoBehaviour
{
	public static CurrencyManager Instance;

	const string Currency = "Credits";
	const string PremiumUnlockID = "unlockpremium";

	/// <summary>
	/// The item bought through BuyIAP, and whether the menus refresh once it is bought.
	/// </summary>
	string pendingPurchase;
	bool refreshAfterPurchase;

	void Awake()
	{
		if (Instance && Instance != this)
		{
			enabled = false;
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this);
		Instance = this;

		Unibiller.onPurchaseCompleteEvent += PurchaseComplete;
		Unibiller.onPurchaseFailed += PurchaseFailed;
		Unibiller.onTransactionsRestored += TransactionsRestored;
		Unibiller.Initialise();
	}

	/// <summary>
	/// Unibill's events are static, so a destroyed manager stops listening.
	/// </summary>
	void OnDestroy()
	{
		if (Instance != this)
			return;
		Unibiller.onPurchaseCompleteEvent -= PurchaseComplete;
		Unibiller.onPurchaseFailed -= PurchaseFailed;
		Unibiller.onTransactionsRestored -= TransactionsRestored;
	}

	#region Credits

	public decimal CheckBalance()
	{
		return Unibiller.GetCurrencyBalance(Currency);
	}

	public void Deposit(int amount)
	{
		Unibiller.CreditBalance(Currency, amount);
	}

	/// <summary>
	/// False, and nothing taken, when the balance is smaller than the amount.
	/// </summary>
	public bool Withdraw(int amount)
	{
		return Unibiller.DebitBalance(Currency, amount);
	}

	#endregion

	#region Cash purchases

	/// <summary>
	/// Starts a cash purchase of a store item, e.g. "unlockmonstertruck", "gold" or "unlockpremium".
	/// With refresh set the menus redraw once it is bought.
	/// </summary>
	public void BuyIAP(string productId, bool refresh)
	{
		PurchasableItem item = Unibiller.GetPurchasableItemById(productId);
		if (item == null)
		{
			MainUIControler.Instance.OpenError("In-app purchase Failed", productId + " is not in the store");
			return;
		}

		pendingPurchase = productId;
		refreshAfterPurchase = refresh;
		Unibiller.initiatePurchase(item, string.Empty);
	}

	/// <summary>
	/// The store's price text for an item, or an empty string for an item the store does not have.
	/// The flag mirrors BuyIAP's; reading a price changes nothing, so it is not used.
	/// </summary>
	public string GetIAPCost(string productId, bool refresh)
	{
		PurchasableItem item = Unibiller.GetPurchasableItemById(productId);
		if (item == null)
			return string.Empty;
		return item.localizedPriceString;
	}

	void PurchaseComplete(PurchaseEvent purchase)
	{
		string id = purchase.PurchasedItem.Id;

		if (id == PremiumUnlockID)
		{
			// Kept as the premium item ControlScript reads at start, so adverts stay off.
			SaveGameHandler.instance.EditPremiumItem("UnlockedPremiumVersion", true);
			SaveGameHandler.instance.SaveLocal(true);
			ControlScript.Instance.unlockedPremiumVersion = true;
		}
		else if (id == pendingPurchase)
		{
			PurchasedThroughControlScript(id);
		}
		else
		{
			PurchasedInStore(purchase.PurchasedItem);
		}

		if (id == pendingPurchase)
		{
			pendingPurchase = null;
			if (refreshAfterPurchase)
				MainUIControler.Instance.Refresh();
		}
	}

	/// <summary>
	/// ControlScript names cars "unlock" plus the name without spaces in lower case; every other
	/// item it buys is a paint for the current car.
	/// </summary>
	void PurchasedThroughControlScript(string id)
	{
		CarData data = ControlScript.Instance.carData;
		for (int i = 0; i < data.NumberOfCars; i++)
		{
			Car car = data.GetCarFromIterator(i);
			if (id == "unlock" + car.GetSaveName.ToLower())
			{
				ControlScript.Instance.VehicleBoughtSuccess(car.GetName);
				return;
			}
		}
		ControlScript.Instance.UsePremiumColour(id);
	}

	/// <summary>
	/// Store dialogs buy a car by its buy ID and gold or chrome paint by the car's paint IDs; any
	/// other item is a credit pack, which Unibill pays into "Credits" itself.
	/// </summary>
	void PurchasedInStore(PurchasableItem item)
	{
		bool free = !ControlScript.Instance.premiumVersion;
		CarData data = ControlScript.Instance.carData;
		for (int i = 0; i < data.NumberOfCars; i++)
		{
			Car car = data.GetCarFromIterator(i);
			if (item.Id == car.GetBuyID(free))
			{
				PurchaseManager.Instance.VehiclePurchedWithIAP(car, true);
				return;
			}
			if (item.Id == car.GetGoldID(free))
			{
				PurchaseManager.Instance.PaintPurchesedWithIAP(car, PaintType.gold, true, item);
				return;
			}
			if (item.Id == car.GetChromeID(free))
			{
				PurchaseManager.Instance.PaintPurchesedWithIAP(car, PaintType.silver, true, item);
				return;
			}
		}
		MainUIControler.Instance.Refresh();
	}

	void PurchaseFailed(PurchaseFailedEvent failure)
	{
		if (failure.PurchasedItem.Id == pendingPurchase)
			pendingPurchase = null;

		MainUIControler.Instance.OpenIAPFailed(failure);
	}

	/// <summary>
	/// Lists the items the player owns, one a line.
	/// </summary>
	void TransactionsRestored(bool success)
	{
		string restored = string.Empty;
		foreach (PurchasableItem item in Unibiller.AllNonConsumablePurchasableItems)
		{
			if (Unibiller.GetPurchaseCount(item) > 0)
				restored += item.name + "\n";
		}
		MainUIControler.Instance.OpenRestoredPurchase(success, restored);
	}

	#endregion
}
