/*
 * Keeps one persistent panel that fronts the Notification dialog and also owns the dimmer, the
 * notification camera, the achievement popup, the loading text and the quit menu. Most Open
 * methods show the dimmer, turn the camera on, set Open, and then forward their arguments to the
 * Notification object, which does the layout and button handling. ActivateCam keeps the camera on
 * while the dialog is active, so Close shuts the dialog before turning the camera off. Awake keeps
 * the first instance and destroys later copies.
 */
using UnityEngine;
using System;
using Unibill;

/// <summary>
///  Controlls the notification prfab, achievements, loading text and quit menu
/// </summary>

public class NotificationPannel : MonoBehaviour {

    [SerializeField] 
    public UISprite Dimmer;
    [SerializeField]
    private Notification NotificationObject;
    
    [SerializeField] 
    private Camera NoteCam;
    [SerializeField] 
    private AchievementPopupAnimation AchievementPrefab;

    [SerializeField]
    private AchievementPopupAnimation AchievementDisplay;

    [SerializeField]
    private UILabel LoadingText;

    [SerializeField]
    private UIWidget QuitMenu;

    /// <summary>
    /// Invoked by ActivateQuitEvent. OpenQuit sets it, and Close resets it to Close.
    /// </summary>
    [SerializeField]
    private System.Action QuitAction;
    
    public bool Open = false;

    private static NotificationPannel Instance;

    private void Awake()
    {
        // A later copy is hidden and destroyed at once, so the first instance, kept across scene
        // loads, stays the only one.
        if (Instance)
        {
            gameObject.SetActive(false);
            DestroyImmediate(this.gameObject);
        }
        else
        {

            DontDestroyOnLoad(this);
            Instance = this;
        }
    }

    #region buy functions

    public void OpenBuyVehicle(Car Vehicle, UIVehicleicon IcontoPass, System.Action<Car> BuyWithCoinsEvent, bool IapAllowed = true)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenBuyVehicle(Vehicle, IcontoPass, BuyWithCoinsEvent, IapAllowed);
    }
    public void OpenBuyPattern(PatternData Data, System.Action<PatternData> BuyWithCoinsEvent)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenBuyPattern(Data, BuyWithCoinsEvent);
    }

    public void OpenPurchaseErrorCoin(int difrence, string PurchaseName)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenPurchaseErrorCoin(difrence, PurchaseName);
    }


    public void OpenPurchaseSuccess(string PurchaseName, string MainText)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenPurchaseSuccess(PurchaseName, MainText);
    }

    public void OpenPaintPurchase(PaintType type, Action BuyPaint, Car currentcar)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenPaintPurchase(type, BuyPaint, currentcar);
    }

    public void OpenIapPaint(PurchasableItem item )
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenIapPaint(item);
    }
    
	#endregion

	#region ErrorMessages 

	public void OpenRestoredPurchase(bool restored, string restoredlist)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenRestoredPurchase(restored,restoredlist);
    }

    /// <summary>
    /// Only forwards the event: the dimmer, camera and Open flag are left unchanged, and a
    /// cancelled purchase shows nothing.
    /// </summary>
    public void OpenIAPFailed(Unibill.PurchaseFailedEvent itemBoughtevent)
    {
        NotificationObject.OpenIAPFailed(itemBoughtevent);
    }

	#endregion

    #region Generic Messages

    public void Close()
    {
        // The dialog is closed first because ActivateCam forces the camera on while the dialog
        // object is active.
        if (NotificationObject.gameObject.activeSelf)
        {
            NotificationObject.Close();
        }

        Dimmer.gameObject.SetActive(false);

        QuitMenu.gameObject.SetActive(false);
        ActivateCam(false);
        Open = false;

        // Resets the quit action, so a later ActivateQuitEvent without OpenQuit just closes the
        // panel.
        QuitAction = Close;
    }

    public void OpenError(string Title, string MsgBody)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;


        NotificationObject.OpenError(Title, MsgBody);
    }

    #endregion

    #region Button functions
    
    public void ActivateCam(bool active)
    {
        // Any request made while the dialog is active becomes true, so an achievement or loading
        // screen finishing cannot hide the camera under an open dialog.
        if(NotificationObject.gameObject.activeSelf)
        {
            active = true;
        }

        NoteCam.gameObject.SetActive(active);
    }
    
    #endregion

    #region Extras

    // new messages 

    public void OpenDailyLogin(int amount, int days, int nextAmount)
    {
        // A daily bonus never replaces a dialog already on screen; in that case it is dropped.
        if (NotificationObject.gameObject.activeSelf)
            return;


        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.OpenDailyLogin(amount, days,nextAmount);

    }

    //Simple message
    public void ShowPushNote(string Message, bool isCoin = false, string amount = "")
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;

        NotificationObject.ShowPushNote(Message, isCoin, amount);

    }
	
	/// <summary>
	/// Achevement prefabs
	/// </summary>
	/// <param name="achievement">Achievement.</param>
	public void QueueNewAchievement(Achievement achievement)
    {
        ActivateCam(true);
        // The popup is created on first use, parented here at local position (0, 350) with unit
        // scale, and reused afterwards.
        if(AchievementDisplay != null)
        {
            AchievementDisplay.QueueNewAchievement(achievement, true);
        }
        else
        {
            AchievementDisplay = Instantiate(AchievementPrefab) as AchievementPopupAnimation;
            AchievementDisplay.transform.parent = this.transform;
            AchievementDisplay.transform.localPosition = new Vector3(0, 350);
            AchievementDisplay.transform.localScale = new Vector3(1,1,1);
            AchievementDisplay.QueueNewAchievement(achievement, this);
        }
    }

    public void AchievementDone()
    {
        // Turns the camera off only when the dialog is not showing.
        if(!NotificationObject.gameObject.activeSelf)
        ActivateCam(false);
    }

    public void SetLoading(bool active, string msg = "Loading")
    {
        Dimmer.gameObject.SetActive(active);
        // The dimmer's collider is disabled while loading is shown and enabled again when loading
        // ends.
        Dimmer.gameObject.collider2D.enabled = !active;
        LoadingText.text = msg;
        ActivateCam(active);
        LoadingText.gameObject.SetActive(active);
    }

    public void OpenQuit(Action QuitEvent)
    {
        Dimmer.gameObject.SetActive(true);
        ActivateCam(true);
        Open = true;
        QuitAction = QuitEvent;

        QuitMenu.gameObject.SetActive(true);
    }

    public void ActivateQuitEvent()
    {
        // QuitAction must be set. After a Close it is Close itself, so Close then runs twice.
        QuitAction.Invoke();
        Close();
    }
    #endregion
}
