// Stand-in for the Unibill in-app billing plugin (class Unibiller): the store answers unpaid.
// The items come from catalogue.txt beside this file (embedded in the library as the resource
// "Unibill.catalogue.txt"); virtual currencies such as "Credits" are kept for real in PlayerPrefs,
// so they last across runs. Every purchase ends in onPurchaseFailed, and restoring finds nothing.
// Only test code may set `paid`, which makes purchases succeed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Unibill;

public enum UnibillState
{
	Success,
	CriticalError
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	/// <summary>TEST CODE ONLY: when true, purchases succeed. Nothing in src, stubs or the host sets it.</summary>
	internal static bool paid;

	static bool initialised;
	static List<PurchasableItem> items;
	static Dictionary<PurchasableItem, int> grants = new Dictionary<PurchasableItem, int>();

	public static void Initialise()
	{
		LoadCatalogue();
		initialised = items.Count > 0;
		Debug.Log("Unibill: initialised with " + items.Count + " items");
		if (onBillerReady != null)
			onBillerReady(initialised ? UnibillState.Success : UnibillState.CriticalError);
	}

	public static PurchasableItem[] AllPurchasableItems
	{
		get { LoadCatalogue(); return items.ToArray(); }
	}

	public static PurchasableItem[] AllNonConsumablePurchasableItems
	{
		get { LoadCatalogue(); return items.FindAll(i => i.PurchaseType == PurchaseType.NonConsumable).ToArray(); }
	}

	/// <summary>Null when the catalogue has no item with that id.</summary>
	public static PurchasableItem GetPurchasableItemById(string id)
	{
		LoadCatalogue();
		return items.Find(i => i.Id == id);
	}

	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (item == null)
		{
			Debug.LogError("Unibill: initiatePurchase called with no item");
			return;
		}
		Debug.Log("Unibill: purchase of " + item.Id + " (" + item.localizedPriceString + ") requested");
		if (!initialised)
		{
			Fail(item, PurchaseFailureReason.BillerNotReady, "The store is not ready.");
			return;
		}
		if (!paid)
		{
			Fail(item, PurchaseFailureReason.PaymentDeclined, "No payment was made for " + item.name + ".");
			return;
		}
		string key = "Unibill.purchases." + item.Id;
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
		int credits;
		if (grants.TryGetValue(item, out credits))
			CreditBalance("Credits", credits);
		PlayerPrefs.Save();
		Debug.Log("Unibill: purchase of " + item.Id + " completed");
		if (onPurchaseCompleteEvent != null)
			onPurchaseCompleteEvent(new PurchaseEvent(item));
	}

	static void Fail(PurchasableItem item, PurchaseFailureReason reason, string message)
	{
		Debug.Log("Unibill: purchase of " + item.Id + " failed: " + reason + " - " + message);
		if (onPurchaseFailed != null)
			onPurchaseFailed(new PurchaseFailedEvent(item, reason, message));
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibill: restoring transactions: nothing to restore");
		if (onTransactionsRestored != null)
			onTransactionsRestored(true);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return PlayerPrefs.GetInt("Unibill.purchases." + item.Id, 0);
	}

	public static decimal GetCurrencyBalance(string currencyId)
	{
		string stored = PlayerPrefs.GetString("Unibill.currency." + currencyId, "0");
		return decimal.Parse(stored, CultureInfo.InvariantCulture);
	}

	public static void CreditBalance(string currencyId, decimal amount)
	{
		SetBalance(currencyId, GetCurrencyBalance(currencyId) + amount);
	}

	/// <summary>False, and nothing taken, when the balance is smaller than the amount.</summary>
	public static bool DebitBalance(string currencyId, decimal amount)
	{
		decimal balance = GetCurrencyBalance(currencyId);
		if (balance < amount)
			return false;
		SetBalance(currencyId, balance - amount);
		return true;
	}

	static void SetBalance(string currencyId, decimal balance)
	{
		PlayerPrefs.SetString("Unibill.currency." + currencyId, balance.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	/// <summary>For the host and tests after Engine.Reset: forgets the handlers, the ready state and `paid`.</summary>
	internal static void Reset()
	{
		onBillerReady = null;
		onPurchaseCompleteEvent = null;
		onPurchaseFailed = null;
		onTransactionsRestored = null;
		initialised = false;
		paid = false;
	}

	// catalogue.txt: one item a line, "id | purchase type | price | name | description [| Credits given]".
	static void LoadCatalogue()
	{
		if (items != null)
			return;
		items = new List<PurchasableItem>();
		Stream stream = typeof(Unibiller).Assembly.GetManifestResourceStream("Unibill.catalogue.txt");
		if (stream == null)
		{
			Debug.LogError("Unibill: the catalogue resource Unibill.catalogue.txt is missing");
			return;
		}
		using (StreamReader reader = new StreamReader(stream))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] f = line.Split('|');
				for (int i = 0; i < f.Length; i++)
					f[i] = f[i].Trim();
				PurchasableItem item = new PurchasableItem(f[0], (PurchaseType)Enum.Parse(typeof(PurchaseType), f[1]), f[2], f[3], f[4]);
				items.Add(item);
				if (f.Length > 5)
					grants[item] = int.Parse(f[5], CultureInfo.InvariantCulture);
			}
		}
	}
}
