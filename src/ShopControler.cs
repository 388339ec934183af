/*
 * Store panel: one IAPMenuButton row for every Unibill item, built the first time the panel opens
 * and refreshed after that. While the panel is open it marks a bought item's row as owned, and
 * refreshes the rows after a restore, which the panel's restore button starts through
 * MainUIControler.RestoreTransactions.
 */
using System.Collections.Generic;
using Unibill;
using UnityEngine;

public class ShopControler : MonoBehaviour
{
	[SerializeField]
	private IAPMenuButton RowPrefab;

	[SerializeField]
	private UIGrid Grid;

	[SerializeField]
	private UIScrollView View;

	/// <summary>
	/// Rows[i] shows Items[i].
	/// </summary>
	private List<IAPMenuButton> Rows = new List<IAPMenuButton>();
	private List<PurchasableItem> Items = new List<PurchasableItem>();

	public void Open()
	{
		gameObject.SetActive(true);

		// Removed first, so opening twice does not hand the same purchase over twice.
		Unibiller.onPurchaseCompleteEvent -= PurchaseComplete;
		Unibiller.onPurchaseCompleteEvent += PurchaseComplete;
		Unibiller.onTransactionsRestored -= TransactionsRestored;
		Unibiller.onTransactionsRestored += TransactionsRestored;

		if (Rows.Count == 0)
		{
			foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
			{
				IAPMenuButton row = Instantiate(RowPrefab) as IAPMenuButton;
				row.Set(item);
				row.transform.parent = Grid.transform;
				row.transform.localScale = new Vector3(1, 1, 1);
				Rows.Add(row);
				Items.Add(item);
			}
			Grid.Reposition();
			View.ResetPosition();
		}
		else
		{
			Refresh();
		}
	}

	public void Close()
	{
		Unibiller.onPurchaseCompleteEvent -= PurchaseComplete;
		Unibiller.onTransactionsRestored -= TransactionsRestored;

		gameObject.SetActive(false);
	}

	public void Refresh()
	{
		foreach (IAPMenuButton row in Rows)
		{
			row.Refresh();
		}
	}

	/// <summary>
	/// Only a non-consumable stays bought; a credit pack can be bought again.
	/// </summary>
	private void PurchaseComplete(PurchaseEvent purchase)
	{
		int index = Items.IndexOf(purchase.PurchasedItem);
		if (index >= 0 && purchase.PurchasedItem.PurchaseType == PurchaseType.NonConsumable)
		{
			Rows[index].Own();
		}
	}

	/// <summary>
	/// The restored items count as bought again; CurrencyManager shows the popup.
	/// </summary>
	private void TransactionsRestored(bool restored)
	{
		Refresh();
	}
}
