/*
 * Drives one reusable NGUI dialog that shows purchase offers, purchase results, errors, daily
 * bonuses and simple messages. Each Open method fills the shared labels, chooses which of the
 * left, right, full-width and close buttons are active, stores what the buttons should act on, and
 * then activates the dialog. That stored state is read later by LeftButtonEvent and
 * RightButtonEvent when a button is pressed: a coin-purchase callback, the vehicle or pattern, the
 * store item and the 3D preview object. Close and Clear reset labels, callbacks and the preview,
 * and Close also reports back to MainUIControler.
 */
using UnityEngine;
using System;
using Unibill;

public class Notification : MonoBehaviour {
#region Scene references
    [SerializeField]
    private UISprite Background;
    [SerializeField]
    private UILabel Title;
    [SerializeField]
    private UILabel Subtitle;
    [SerializeField]
    private UILabel MainBody;
    [SerializeField]
    private UILabel SubBody;
    
    /// <summary>
    /// Shows the store's localized price beside the credit price. Only the offer that allows both
    /// credits and in-app purchase fills it; several other views blank it.
    /// </summary>
    [SerializeField]
    private UILabel CostLable;
    
    /// <summary>
    /// Parent for the 3D preview, either a vehicle icon or a coin. Each preview is placed at its
    /// local origin with unit scale.
    /// </summary>
    [SerializeField] 
    private Transform Prfablocation;

    [SerializeField] 
    private UIButton LeftButton;
    [SerializeField]
    private UILabel LeftButtonLabel;
    [SerializeField] 
    private UIButton RightButton;
    [SerializeField]
    private UILabel RightButtonLabel;
    
    [SerializeField]
    private UIButton FullButton;
    [SerializeField] 
    private UILabel FullButtonLabel;
    
    [SerializeField] 
    private UIButton CloseButton;
    
    /// <summary>
    /// Normal left-button colour, restored by the buy dialogs. LeftButtonEvent treats a blue colour
    /// instead as the not-enough-credits mode.
    /// </summary>
    [SerializeField]
    private Color ButtonColour;
    [SerializeField]
    private UITexture Pattern;
    [SerializeField]
    private GameObject CoinObject;
#endregion

#region  preffabs
    /// <summary>
    /// Each buy dialog nulls all three coin callbacks before setting its own. LeftButtonEvent
    /// invokes the first non-null one, in the order car, pattern, paint.
    /// </summary>
    System.Action<Car> BuyCarWithCoinsEvent;
    System.Action<PatternData> BuyPatternEvent;
    System.Action BuyPaintEvent;
    System.Action<PurchasableItem> BuyIapEvent;

    /// <summary>
    /// Store item bought by the right button. When it is null, that button just closes.
    /// </summary>
    PurchasableItem BuyItem;
    Car VehicletoBuy;
    PatternData PaterntoBuy;

    /// <summary>
    /// Preview object created by OpenBuyVehicle or DisplyCoin. Clear destroys it.
    /// </summary>
    GameObject Display3d;


    #endregion

    #region functions

    //Different Types of messages

    public void OpenBuyVehicle(Car Vehicle, UIVehicleicon IcontoPass, System.Action<Car> BuyWithCoinsEvent, bool IapAllowed = true)
    {
        // Removed first, so one failed purchase is logged once however often the dialog opens.
        Unibiller.onPurchaseFailed -= LogPurchaseFailed;
        Unibiller.onPurchaseFailed += LogPurchaseFailed;

        // Drop the callbacks and store item from any earlier dialog, so a stale purchase cannot
        // fire from the buttons.
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        BuyItem = null;


        Background.color = Color.green;
                LeftButton.defaultColor = ButtonColour;

        Title.text = "Buy " + CustomPatternUI.SplitAtCaptial(Vehicle.GetName);
        Subtitle.text = string.Empty;
        MainBody.text = string.Empty;

        // The type may be downgraded below when in-app purchases are not allowed: IAP becomes None
        // and IapCoins becomes Coins. Otherwise the store item is looked up by the vehicle's buy
        // ID, passing the negated premium flag.
        TransactionType type = Vehicle.GetPurchaseType;

        //Kick out if its an iap if we arnt allowed to purchase.
        if (type == TransactionType.IAP && IapAllowed) 
            BuyItem = Unibiller.GetPurchasableItemById(Vehicle.GetBuyID(!ControlScript.Instance.premiumVersion));
        else if (type == TransactionType.IAP && !IapAllowed)
            type = TransactionType.None;

        //Kick out if its an purchase if we arnt allowed to purchase.
        if (type == TransactionType.IapCoins && IapAllowed)
            BuyItem = Unibiller.GetPurchasableItemById(Vehicle.GetBuyID(!ControlScript.Instance.premiumVersion));
        else if (type == TransactionType.IapCoins && !IapAllowed)
            type = TransactionType.Coins;

        // Kept for LeftButtonEvent, which passes it to the coin callback.
        VehicletoBuy = Vehicle;

        // IapCoins shows both options: credits on the left and the store price on the right.
        // BuyItem is read here without a null check, so the lookup above must have returned an
        // item.
        if (type == TransactionType.IapCoins)
        {
            SubBody.alignment = NGUIText.Alignment.Left;
            SubBody.text = Vehicle.GetPrice + "\nCredits";
            LeftButtonLabel.text = "BUY";

            CostLable.text = BuyItem.localizedPriceString;


            BuyCarWithCoinsEvent = BuyWithCoinsEvent;

            RightButtonLabel.text = "Buy with cash";

            LeftButton.gameObject.SetActive(true);
            RightButton.gameObject.SetActive(true);
            FullButton.gameObject.SetActive(false);
        }
        else if (type == TransactionType.Coins)
        {
            SubBody.alignment = NGUIText.Alignment.Left;
            SubBody.text = Vehicle.GetPrice + "\n Credits";
            LeftButtonLabel.text = "BUY";

            // Coins only: the left button pays with credits through the supplied callback, and the
            // right button stays hidden.
            BuyCarWithCoinsEvent = BuyWithCoinsEvent;

            LeftButton.gameObject.SetActive(true);
            RightButton.gameObject.SetActive(false);
            FullButton.gameObject.SetActive(false);
        }
        else if (type == TransactionType.IAP)
        {
            // IAP only: the store price is shown centred, and only the right button, which buys
            // BuyItem through the store, is active.
            SubBody.alignment = NGUIText.Alignment.Center;
            SubBody.text = BuyItem.localizedPriceString;
            RightButtonLabel.text = "Buy with cash";

            LeftButton.gameObject.SetActive(false);
            RightButton.gameObject.SetActive(true);
            FullButton.gameObject.SetActive(false);
        }
        else
        {
            SubBody.alignment = NGUIText.Alignment.Center;
            
          
            
            // Vehicles with no usable purchase type end up here, e.g. a cash-only vehicle where
            // cash is not allowed: only the promotional vehicles get a button.
            if (Vehicle.GetVehicleType != Vehicles.FaceBookThumb && Vehicle.GetVehicleType != Vehicles.TubeBuggy)
            {
                SubBody.text = "NOT AVAILABLE";
                LeftButton.gameObject.SetActive(false);
                RightButton.gameObject.SetActive(false);
                FullButton.gameObject.SetActive(true);
                FullButtonLabel.text = "Close";

            }
            else
            {
                if (Vehicle.GetVehicleType == Vehicles.FaceBookThumb)
                {
                    SubBody.text = "Like Us On FaceBook Get";
                    LeftButtonLabel.text = "Learn More";
                }
                else if (Vehicle.GetVehicleType == Vehicles.TubeBuggy)
                {
                    SubBody.text = "Make A Video to get";
                    LeftButtonLabel.text = "Learn More";
                }
                
                // For the two promotional vehicles the left button reads Learn More, but it still
                // invokes the coin callback with the vehicle.
                BuyCarWithCoinsEvent = BuyWithCoinsEvent;
                
                LeftButton.gameObject.SetActive(true);
                RightButton.gameObject.SetActive(false);
                FullButton.gameObject.SetActive(false);
            }
        }
 


        // The icon is cloned, moved to this dialog's layer and parented at the preview location.
        // Storing it in Display3d lets the next Clear destroy it.
        UIVehicleicon icon = Instantiate(IcontoPass) as UIVehicleicon;
        Display3d = icon.gameObject;
        icon.SetLayer(this.gameObject.layer);
        Display3d.transform.parent = Prfablocation;
        Display3d.transform.localPosition = new Vector3();
        Display3d.transform.localScale = new Vector3(1, 1, 1);

        // The dialog is activated only after every label and button has been set.
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);

        
    }

    private void LogPurchaseFailed(PurchaseFailedEvent state)
    {
        // Writes the failure reason as text through DB.Log, with DB.Zentator as the first
        // argument.
        DB.Log(DB.Zentator, state.Reason.ToString());
    }

    /// <summary>
    /// Shows a coin-only decal offer. The pattern texture is previewed, the subtitle names the
    /// current car taken from ControlScript, and the left button hands the pattern to the supplied
    /// callback.
    /// </summary>
    public void OpenBuyPattern(PatternData Data, System.Action<PatternData> BuyWithCoinsEvent)
    {
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        BuyItem = null;

        PaterntoBuy = Data;

        Background.color = Color.green;
            LeftButton.defaultColor = ButtonColour;

        // Clear later sets this texture back to null.
        Pattern.mainTexture = Data.pattern.mainTexture;

        Title.text = "Buy Decal";
        Subtitle.text = "Unlock " + CustomPatternUI.SplitAtCaptial(Data.name) + " for the " + ControlScript.Instance.carData.GetCurrentCar().GetUIName;
        MainBody.text = string.Empty;
        SubBody.alignment = NGUIText.Alignment.Left;
        SubBody.text = Data.price + "\n Credits";
        LeftButtonLabel.text = "BUY";
        BuyPatternEvent = BuyWithCoinsEvent;

        

        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(false);

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);

    }

	/// <summary>
	///  Stock invalid purchase message sent from the purchase manager
	/// </summary>
	public void OpenPurchaseErrorCoin(int difrence, string PurchaseName) {
        
		// difrence is inserted as given, so the caller supplies the missing amount, not the price.
		string vehicleinvalid = "You need " + difrence + " more credits to unlock the " + CustomPatternUI.SplitAtCaptial(PurchaseName);
        
        // These button settings survive OpenPurchaseError only when doButtons is false. Clear does
        // not touch buttons, so only the doButtons branch overrides them.
        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(true);

        CloseButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(false);

        // Blue marks this mode. Clear empties the callbacks, so LeftButtonEvent falls through to
        // the blue check, closes and opens the shop.
        LeftButton.defaultColor = Color.blue;

        RightButtonLabel.text = "CLOSE";
        LeftButtonLabel.text = "BUY\nCOINS";
		// doButtons is true while in a Photon room. That replaces the Buy Coins and Close pair
		// with a single Close button, so the shop is not offered from a room.
		OpenPurchaseError (vehicleinvalid, "Purchase Failed",
			"Not enough credits", PhotonNetwork.inRoom);
	}

	/// <summary>
	/// Opens the purchase error.
	/// </summary>
	/// <param name="errormsg">the message to display.</param>
	/// <param name="ErroName">the title of the notification.</param>
	/// <param name="ErrorSubtitle">the subtitle of the notification.</param>
	/// <param name="doButtons">whether to hide the purchase buttons and show just a close button.</param>
	void OpenPurchaseError(string errormsg,string ErroName,string ErrorSubtitle,bool doButtons = true)
    {
        // Clear runs first, wiping the callbacks and the preview, so the caller's earlier button
        // setup is kept but no purchase can fire.
        Clear();
        
        Background.color = Color.red;
        Title.text = ErroName;
        Subtitle.text = ErrorSubtitle;
        SubBody.text = string.Empty;
        CostLable.text = string.Empty;
        MainBody.text = errormsg;
        // With doButtons the stored vehicle and item are dropped and only the full-width Close
        // button remains among the action buttons.
        if (doButtons)
        {
            RightButtonLabel.text = string.Empty;
            LeftButtonLabel.text = "BuyMoreCoins";
            FullButtonLabel.text = "Close";

            VehicletoBuy = null;
            BuyItem = null;

            LeftButton.gameObject.SetActive(false);
            RightButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(false);
            FullButton.gameObject.SetActive(true);
        }
        // The corner close button ends up active in both cases.
        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    //Successfull Purchases

    public void OpenPurchaseSuccess(string PurchaseName, string MainText)
    {

        // Does not call Clear, so the stored callbacks and preview from the previous dialog remain
        // until Close. The left button is hidden, so those callbacks cannot be reached from here.
        Title.text = "Congratulations";
        Subtitle.text = "You now own " + CustomPatternUI.SplitAtCaptial(PurchaseName);
        MainBody.text = MainText;
        Background.color = Color.green;

        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonLabel.text = "Close";

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);

        SubBody.text = string.Empty;
        CostLable.text = string.Empty;
    }

    public void OpenPaintPurchase(PaintType type, Action BuyPaint, Car currentcar)
    {
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;


        Background.color = Color.green;
            LeftButton.defaultColor = ButtonColour;

        // The title always says Basic paint and the price text is fixed at 100 Credits. The left
        // button invokes BuyPaint with no arguments.
        String TypeName = "Basic";

        Title.text = "Buy " + currentcar.GetUIName + " " + TypeName + " Paint ";
        Subtitle.text = string.Empty;
        MainBody.text = string.Empty;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = "100 Credits";
        LeftButtonLabel.text = "BUY";
        BuyPaintEvent = BuyPaint;
        

        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(false);

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void OpenIapPaint(PurchasableItem item)
    {
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;
        // Store-only paint offer: setting BuyItem makes the right button purchase this item, and
        // the left button is hidden.
        BuyItem = item;
        Background.color = Color.green;
        LeftButton.defaultColor = ButtonColour;
        
        Title.text = "Buy " + item.name;
        Subtitle.text = string.Empty;
        MainBody.text = item.localizedDescription;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = BuyItem.localizedPriceString;
        RightButtonLabel.text = "Buy with cash";
        
        
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(true);
        FullButton.gameObject.SetActive(false);

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
    //Error Purchases

    /// <summary>
    /// Opens the error message for IAP
    /// </summary>
    /// <param name="itemBoughtevent">Item boughtevent.</param>
    public void OpenIAPFailed(Unibill.PurchaseFailedEvent itemBoughtevent)
    {
        // A user cancellation shows nothing. Any other reason replaces the dialog contents with
        // the store's message in red.
        if (itemBoughtevent.Reason != PurchaseFailureReason.UserCancelled)
        {
            Title.text = "In-app purchase Failed";
            Subtitle.text = "Purchase of " + itemBoughtevent.PurchasedItem.name + " failed";
            MainBody.text = itemBoughtevent.Message;
            Background.color = Color.red;

            LeftButton.gameObject.SetActive(false);
            RightButton.gameObject.SetActive(false);
            FullButton.gameObject.SetActive(true);
            FullButtonLabel.text = "Close";

            CloseButton.gameObject.SetActive(true);
            gameObject.SetActive(true);

            SubBody.text = string.Empty;
            CostLable.text = string.Empty;
        }
    }

    public void OpenRestoredPurchase(bool restored, string restoredlist)
    {
        // restoredlist is shown only on success. A failure shows a fixed message on a red
        // background.
        if (restored)
        {
            Title.text = "Transactions Restored";
            MainBody.text = restoredlist;
            Background.color = Color.green;
        }
        else
        {
            Title.text = "Transactions Restored Failed";
            MainBody.text = "Failed to Restore In-App Purchases";
            Background.color = Color.red;
        }
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonLabel.text = "Close";

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);

        SubBody.text = string.Empty;
        CostLable.text = string.Empty;

    }

    //Simple message
    public void ShowPushNote(string Message, bool isCoin = false, string amount = "")
    {
        // Clear runs before DisplyCoin, so the new coin replaces any earlier preview rather than
        // stacking with it.
        Clear();

        Title.text = "Notification";
        MainBody.text = Message;

        if (isCoin)
        {
            DisplyCoin();
            SubBody.text = amount;
        }

        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonLabel.text = "Close";

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);

    }

    public void OpenDailyLogin(int amount, int days, int nextAmount)
    {
        Clear();

            Title.text = "Daily Login Bonus";

        // days 0 marks the final day. Otherwise, for example, amount 50, days 3 and nextAmount 75
        // show " Day 3 Reward: 50 cr" and " Come back tomorrow for 75 credits!".
        if (days == 0)
        {
            MainBody.text = "Final Day" + "  Reward: " + amount + " cr";
            SubBody.text = "Final bonus awarded!";
        }
        else
        {
            SubBody.text = " Come back tomorrow for " + nextAmount + " credits!";
            MainBody.text = " Day " + days + " Reward: " + amount + " cr";
        }

        DisplyCoin();

        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonLabel.text = "Close";

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);

    }

    public void OpenError(string ErrorTitle, string MsgBody)
    {
        Clear();
        Title.text = ErrorTitle;
        // The message goes to SubBody, not MainBody.
        SubBody.text = MsgBody;

        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        FullButton.gameObject.SetActive(true);
        FullButtonLabel.text = "Close";

        CloseButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    private void DisplyCoin()
    {
        // Both callers run Clear first, so any earlier preview has already been destroyed when
        // this one is stored in Display3d.
        Display3d = Instantiate(CoinObject) as GameObject;
        Display3d.transform.parent = Prfablocation;
        Display3d.transform.localPosition = new Vector3();
        Display3d.transform.localScale = new Vector3(1, 1, 1);
    }

    #endregion

    #region Button functions
    public void LeftButtonEvent()
    {
        // Invoking a buy callback leaves the dialog open. Without a callback, a blue default
        // colour (set by OpenPurchaseErrorCoin) closes the dialog and opens the shop; any other
        // colour just closes it.
        if (BuyCarWithCoinsEvent != null)  //trying to buy car
            BuyCarWithCoinsEvent.Invoke(VehicletoBuy);

        else if (BuyPatternEvent != null) //trying to buy pattern
            BuyPatternEvent.Invoke(PaterntoBuy);

        else if (BuyPaintEvent != null)
            BuyPaintEvent.Invoke();
        else if (LeftButton.defaultColor == Color.blue)
        {
            Close();
            MainUIControler.Instance.GoToShop();
        }
        else
            Close();
    }

    public void RightButtonEvent()
    {
        // A stored store item is handed to PurchaseManager and the dialog stays open. With no
        // item, as in the not-enough-credits view where Clear nulled it, the button only closes.
        if (BuyItem != null)
            PurchaseManager.Instance.PurchaseWithIAP(BuyItem);
        else
            Close();
    }

    public void FullButtonEvent()
    {

        Close();
    }

    /// <summary>
    /// Close the prefab and call the cam controllers close function so theres camers active
    /// 
    /// </summary>
    public void Close()
    {
        // Clear below resets these labels again, and it also empties the callbacks and destroys
        // the preview.
        Title.alignment = NGUIText.Alignment.Center;
        Title.text = string.Empty;
        Subtitle.alignment = NGUIText.Alignment.Center;
        Subtitle.text = string.Empty;
        MainBody.alignment = NGUIText.Alignment.Center;
        MainBody.text = string.Empty;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = string.Empty;
        Clear();

        // MainUIControler is told only after the dialog has been deactivated.
        this.gameObject.SetActive(false);
        MainUIControler.Instance.CloseNote();

    }

    private void Clear()
    {
        // Button visibility and colours are left as they are; each Open method sets its own.
        Title.alignment = NGUIText.Alignment.Center;
        Title.text = string.Empty;
        Subtitle.alignment = NGUIText.Alignment.Center;
        Subtitle.text = string.Empty;
        MainBody.alignment = NGUIText.Alignment.Center;
        MainBody.text = string.Empty;
        SubBody.alignment = NGUIText.Alignment.Center;
        SubBody.text = string.Empty;
        CostLable.text = string.Empty;

        BuyItem = null;
        VehicletoBuy = null;
        BuyCarWithCoinsEvent = null;
        BuyPatternEvent = null;
        BuyPaintEvent = null;

        // Removes the vehicle icon or coin preview, if one was created.
        if (Display3d != null)
            Destroy(Display3d);

        Pattern.mainTexture = null;
    }
    #endregion
}
