/*
 * Fills one store row from a Unibill PurchasableItem and starts its purchase. Set must run before
 * Refresh or BuyMicro, since both read the stored item; Own and Refresh can switch the row to its
 * purchased state.
 */
using UnityEngine;

public class IAPMenuButton : MonoBehaviour {
    [SerializeField]
    private UILabel Name = null;
    [SerializeField]
    private UILabel Price = null;
    [SerializeField]
    private UILabel Discription = null;
    [SerializeField]
    private UIButton IAPButton = null;

    private PurchasableItem thisItem;
    public void Set(PurchasableItem setto) {
        thisItem = setto;
        Name.text = thisItem.name;
        DB.Log (DB.Zentator, "Description: " + thisItem.name);
        Discription.text = thisItem.description;
        // A non-consumable with any recorded purchase hides the buy button and shows a green
        // Purchased label, returning before the price is written; other item types always show the
        // price.
        if (thisItem.AvailableToPurchase) {
            if (thisItem.PurchaseType == PurchaseType.NonConsumable) {
                int purchases = Unibiller.GetPurchaseCount(thisItem);
                if (purchases != 0) {
                    IAPButton.gameObject.SetActive(false);
                    Price.text = "Purchased";
                    Price.color = Color.green;
                    return;
                }
            }
            Price.text = thisItem.localizedPriceString;
        }
        else {
            // Items the store reports as unavailable show the item Id in place of a price.
            Price.text = "Store Error " + thisItem.Id;
        }
    }
    /// <summary>
    /// Repeats Set's price and ownership logic without touching the name or description.
    /// </summary>
    public void Refresh() {
        if (thisItem.AvailableToPurchase) 
        {
            if (thisItem.PurchaseType == PurchaseType.NonConsumable) 
            {
                int purchases = Unibiller.GetPurchaseCount(thisItem);
                if (purchases != 0) 
                {
                    IAPButton.gameObject.SetActive(false);
                    Price.text = "Purchased";
                    Price.color = Color.green;
                    return;
                }
            }
            Price.text = thisItem.localizedPriceString;
        }
        else 
        {
            Price.text = "Store Error " + thisItem.Id;
        }
    }    
    /// <summary>
    /// Buys micro transactions
    /// </summary>
    public void BuyMicro() {
        Unibiller.initiatePurchase(thisItem, string.Empty);
    }
    /// <summary>
    /// Marks the item as owned
    /// </summary>
    public void Own() {        
        // Marks the row as owned without checking the purchase count.
        IAPButton.gameObject.SetActive(false);
        Price.text = "Purchased";
        Price.color = Color.green;
    }

}
