using UnityEngine;

public class GarageIconScript : MonoBehaviour {
	[SerializeField] Transform VehicalPoint;
	[SerializeField] UISprite ButtonBackground;
	[SerializeField] UILabel OwnedLabel;
	[SerializeField] UILabel Name;
	[SerializeField] UILabel Price;
	[SerializeField] GameObject Lock;
    
    /// <summary>
    /// The button colours.
    /// 0 = unowned
    /// 1 = owned
    /// 2 = equiped
    /// </summary>
    public static Color[] buttonColours;
    /// <summary>
    /// The texture.
    /// </summary>
    [SerializeField] UITexture Texture;
    /// <summary>
    /// The drag.
    /// </summary>
    [SerializeField] UIDragScrollView Drag;

    /// <summary>
    /// The current vehicle.
    /// </summary>
    private UIVehicleicon currentVehical;
    /// <summary>
    /// The owned.
    /// </summary>
    private bool owned;
    /// <summary>
    /// The equiped.
    /// </summary>
    private bool equiped;
    /// <summary>
    /// The this car.
    /// </summary>
    private Car thisCar;
    /// <summary>
    /// The texture data.
    /// </summary>
    private PatternData TextureData;

    /// <summary>
    /// Gets the type of the current vehicle.
    /// </summary>
    /// <value>The type of the current vehicle.</value>
    public Vehicles CurrnetVehicleType {
        get { return thisCar.GetVehicleType; }
    }

    /// <summary>
    /// Sets up.
    /// </summary>
    /// <param name="info">Info.</param>
    /// <param name="priceInfo">Price info.</param>
    /// <param name="icon">Icon.</param>
    /// <param name="Equipped">If set to <c>true</c> equipped.</param>
    /// <param name="veiw">Veiw.</param>
    public void SetUp(CarInfo info, Car priceInfo, UIVehicleicon icon, bool Equipped, UIScrollView veiw) {
        Name.text = priceInfo.GetUIName;
        icon.SetParent(VehicalPoint, true);
        SetValues(info, priceInfo, Equipped);
        Drag.scrollView = veiw;
        currentVehical = icon;
    }

    /// <summary>
    /// Sets up.
    /// </summary>
    /// <param name="info">Info.</param>
    /// <param name="priceInfo">Price info.</param>
    /// <param name="icon">Icon.</param>
    /// <param name="Equipped">If set to <c>true</c> equipped.</param>
    public void SetUp(CarInfo info, Car priceInfo, UIVehicleicon icon, bool Equipped) {
        Name.text = priceInfo.GetUIName;
        icon.SetParent(VehicalPoint, true);
        SetValues(info, priceInfo, Equipped);
        currentVehical = icon;
    }

    /// <summary>
    /// Sets up.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="PattenrOwned">If set to <c>true</c> patten owned.</param>
    /// <param name="icon">Icon.</param>
    public void SetUp(PatternData data, bool PattenrOwned, UIVehicleicon icon) {
        TextureData = data;
        currentVehical = icon;
        SetTexture(PattenrOwned);
        ButtonBackground.gameObject.SetActive(true);
    }

    /// <summary>
    /// Refresh the specified info, priceInfo and Equipped.
    /// </summary>
    /// <param name="info">Info.</param>
    /// <param name="priceInfo">Price info.</param>
    /// <param name="Equipped">If set to <c>true</c> equipped.</param>
    public void Refresh(CarInfo info, Car priceInfo, bool Equipped) {
        SetValues(info, priceInfo, Equipped);
        currentVehical.setCar();
    }

    /// <summary>
    /// Marks the texture as not available for this vehicle.
    /// </summary>
    public void TextureUnavilable() {
        Texture.mainTexture = null;
        Name.text = "Not Available for this vehicle";
        ButtonBackground.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshs the texture.
    /// </summary>
    public void RefreshTexture() {
        // A null texture marks a tile set by TextureUnavilable, and it stays that way.
        if (Texture.mainTexture != null) {
            bool temp = SaveGameHandler.instance.GetCar().CheckOwnPaint(TextureData.name);
            SetTexture(temp);
        }
        else { }
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public void Refresh() {
        CarInfo car = SaveGameHandler.instance.GetCar(thisCar.GetVehicleType);
        bool equip = thisCar.GetOldID == SaveGameHandler.instance.GetEquippedVehicle();
        SetValues(car, thisCar, equip);
    }

    /// <summary>
    /// Sets the texture.
    /// </summary>
    /// <param name="PattenrOwned">If set to <c>true</c> patten owned.</param>
    private void SetTexture(bool PattenrOwned) {
        Name.text = CustomPatternUI.SplitAtCaptial(TextureData.name);

        if (Texture) {
            Texture.mainTexture = TextureData.pattern.mainTexture;
        }
        owned = PattenrOwned;
        if (owned) {
            Price.text = string.Empty;
            ButtonBackground.color = buttonColours[1];
            OwnedLabel.text = "Select";
        }
        else {
            Price.text = TextureData.price + " cr";
            ButtonBackground.color = buttonColours[0];
            OwnedLabel.text = "Buy";
        }
    }

    /// <summary>
    /// Sets the values.
    /// </summary>
    /// <param name="info">Info.</param>
    /// <param name="priceInfo">Price info.</param>
    /// <param name="Equipped">If set to <c>true</c> equipped.</param>
    private void SetValues(CarInfo info, Car priceInfo, bool Equipped) {
        // Button state has a priority order: equipped, then owned (unlocked), then buy. Only
        // unowned vehicles show a price.
        Lock.SetActive(!info.unlocked);
        equiped = Equipped;
        owned = info.unlocked;
        thisCar = priceInfo;
        if (equiped) {
            ButtonBackground.color = buttonColours[2];
            OwnedLabel.text = "Equipped";
        }
        else if (info.unlocked) {
            ButtonBackground.color = buttonColours[1];
            OwnedLabel.text = "Select";
        }
        else {
            ButtonBackground.color = buttonColours[0];
            OwnedLabel.text = "Buy";
        }

        string temp = string.Empty;
        if (!owned) {
            // Any failure while building the price, such as a missing store item, shows "Not
            // Available" instead of throwing.
            try {
                switch (priceInfo.GetPurchaseType) {

                    case TransactionType.None:
                        temp = HandeleNones(priceInfo);
                        break;
                    case TransactionType.Coins:
                        temp = priceInfo.GetPrice + " Coins \n";
                        break;
                    case TransactionType.IAP:
                        // The store item ID depends on whether this is the premium build.
                        temp = Unibiller.GetPurchasableItemById(priceInfo.GetBuyID(!ControlScript.Instance.premiumVersion)).localizedPriceString + "\n";
                        break;
                    case TransactionType.Multi:
                        temp = priceInfo.GetPrice + " Coins \n" + Unibiller.GetPurchasableItemById(priceInfo.GetBuyID(!ControlScript.Instance.premiumVersion)).localizedPriceString + "\n";
                        break;
                    default:
                        temp = "Not Available";
                        break;
                }
            } catch (System.Exception) {
                temp = "Not Available";
            }

        }

        Price.text = temp;
    }

    /// <summary>
    /// Handles vehicles that have no purchase type.
    /// </summary>
    /// <param name="info">Info.</param>
    /// <returns>The price text.</returns>
    private string HandeleNones(Car info) {
        if (info.GetVehicleType == Vehicles.TubeBuggy) {
            ButtonBackground.color = Color.red;
            OwnedLabel.text = "GET FREE";
            return "Get Via YouTube Premotion";
        }
        if (info.GetVehicleType == Vehicles.FaceBookThumb) {
            ButtonBackground.color = Color.blue;
            OwnedLabel.text = "Obtain";
            return "Like Us On FaceBook To Get";
        }
        return "Not Available";
    }
    /// <summary>
    /// Buttons the pressed resutls.
    /// </summary>
    public void ButtonPressedResutls() {
        if (!equiped) {
            if (owned) {
                // The runtime, static and saved equipped IDs are all set to the same ID so that
                // they stay consistent.
                ControlScript.Instance.currentVehicle = thisCar.GetOldID;
                ControlScript.currentVehicleStatic = thisCar.GetOldID;
                SaveGameHandler.instance.SetEquippedVehicle(thisCar.GetOldID);
                SaveGameHandler.instance.SaveLocal();
                Refresh(SaveGameHandler.instance.GetCar(thisCar.GetSaveName), thisCar, true);
                MainUIControler.Instance.Refresh();
                CustomPropertiesHelper.instance.GenerateHashtable();
            }
            else {

                PurchaseManager.Instance.RequestVehiclePurchase(thisCar, currentVehical, false);
            }
        }

    }
    /// <summary>
    /// Buttons the pressed resutls texture.
    /// </summary>
    public void ButtonPressedResutlsTexture() {
        if (owned) {
            // Changes the colour only in memory; no SaveLocal happens here, unlike BuyPattern.
            SaveGameHandler.instance.GetCar().currentColour = TextureData.name;
            if (currentVehical)
            {
                currentVehical.Preview(TextureData);
            }
            MainUIControler.Instance.Refresh();
            CustomPropertiesHelper.instance.GenerateHashtable();
        }
        else {
            PurchaseManager.Instance.RequestPatternPurchese(TextureData);
            MainUIControler.Instance.Refresh();
        }
    }
    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void Clear() {
        OwnedLabel.text = string.Empty;
        Name.text = string.Empty;
        Price.text = string.Empty;
        if (currentVehical)
            Destroy(currentVehical.gameObject);
    }
    /// <summary>
    /// Buttons the presed.
    /// </summary>
    public void ButtonPresed() {
        if (equiped) {
            MainUIControler.Instance.GoToCustomise();
        }
        else if (owned) {
            ControlScript.Instance.currentVehicle = thisCar.GetOldID;
            ControlScript.currentVehicleStatic = thisCar.GetOldID;
            SaveGameHandler.instance.SetEquippedVehicle(thisCar.GetOldID);
            SaveGameHandler.instance.SaveLocal();
            Refresh(SaveGameHandler.instance.GetCar(thisCar.GetSaveName), thisCar, true);
            MainUIControler.Instance.Refresh();
        }
        else {
            PurchaseManager.Instance.RequestVehiclePurchase(thisCar, currentVehical, true);
        }
    }

}
