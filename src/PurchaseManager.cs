/*
 * Runs garage and customise purchases. Vehicles, upgrade levels, patterns and basic paint are paid
 * in coins through CurrencyManager, and in-app purchases are started through Unibiller. Coin flows
 * open a MainUIControler dialog with a private Buy method as its callback. That method checks the
 * balance, then either shows a shortfall error or withdraws the coins, updates the car's saved
 * CarInfo, saves locally and sends an analytics hit. Instance is assigned in Start, so other
 * scripts that use it earlier see null.
 */
using UnityEngine;
using AdmobAds;

public class PurchaseManager : MonoBehaviour
{

    public static PurchaseManager Instance;

    private string PurchaseItem;
    private string mUpgradeType;
    public string PurchaseName;
    [SerializeField]
    private string YouTubePremotionLink = string.Empty;
    [SerializeField]
    private string FaceBookPremotionLink = string.Empty;

    /// <summary>
    /// Upgrade cost by index, from 25 coins at index 0 up to 1250 at index 4; getUpgradePrice
    /// returns 0 past the end.
    /// </summary>
    private int[] UpgradePrices = { 25, 100, 250, 500, 1250 };

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public int getUpgradePrice(int level)
    {
        if (level < UpgradePrices.Length)
        {
            return UpgradePrices[level];
        }
        return 0;
    }

    /// <summary>
    /// The dialog calls BuyVehicleWithCoins when the player confirms a coin purchase; IapAllowed is
    /// passed through to the dialog.
    /// </summary>
    public void RequestVehiclePurchase(Car Vehicle, UIVehicleicon currentVehical, bool IapAllowed = true)
    {

        MainUIControler.Instance.OpenBuyVehicle(Vehicle, currentVehical, BuyVehicleWithCoins, IapAllowed);
    }

    private void BuyVehicleWithCoins(Car Vehicle)
    {
        Debug.Log(Vehicle.GetName + "  " + Vehicle.GetPrice);

        // Vehicles with purchase type None go to HandelPremotinal first, and only a true result
        // ends the purchase here.
        if (Vehicle.GetPurchaseType == TransactionType.None)
        {
            if (HandelPremotinal(Vehicle))
            {
                return;
            }
        }
        if (CurrencyManager.Instance.CheckBalance() < Vehicle.GetPrice)
        {


            // The error shows the coins still needed: a price of 1000 with a balance of 400 shows
            // 600.
            MainUIControler.Instance.OpenPurchaseErrorCoin(Vehicle.GetPrice - (int)CurrencyManager.Instance.CheckBalance(), Vehicle.GetName);

        }
        else
        {
            CurrencyManager.Instance.Withdraw(Vehicle.GetPrice);


            UnlockCar(Vehicle, true, true);

            MainUIControler.Instance.Refresh();

        }
    }

    /// <summary>
    /// TubeBuggy opens the YouTube link and returns true, so no coins are taken. FaceBookThumb
    /// opens its link but returns false, so the caller goes on to the balance check and the coin
    /// purchase.
    /// </summary>
    private bool HandelPremotinal(Car Vehicle)
    {
        if (Vehicle.GetVehicleType == Vehicles.TubeBuggy)
        {
            Debug.Log("YouTubePremotionLink");
            Application.OpenURL(YouTubePremotionLink);
            return true;
        }
        else if (Vehicle.GetVehicleType == Vehicles.FaceBookThumb)
        {
            Debug.Log("FaceBookPremotionLink");
            Application.OpenURL(FaceBookPremotionLink);
            return false;
        }
        return false;
    }

    private void UnlockCar(Car Vehicle, bool inStore = true, bool equip = true, bool isIAP = false)
    {
        // The car's saved record is looked up by its save name and marked unlocked.
        CarInfo currentVehicle = SaveGameHandler.instance.GetCar(Vehicle.GetSaveName);

        currentVehicle.unlocked = true;
        // Equipping writes the vehicle's old ID to ControlScript's instance field, to its static
        // field and to the save data, so all three agree.
        if (equip)
        {
            ControlScript.Instance.currentVehicle = Vehicle.GetOldID;
            ControlScript.currentVehicleStatic = Vehicle.GetOldID;
            SaveGameHandler.instance.SetEquippedVehicle(Vehicle.GetOldID);

        }


        if (inStore)
        {

            MainUIControler.Instance.OpenPurchaseSuccess(Vehicle.GetName, string.Empty);

        }
        if (isIAP)
        {
            MainUIControler.Instance.SendAnaliticsHit("Garage", "Bought Vehicle Iap", Vehicle.GetUIName, -1);
        }
        else
        {
            MainUIControler.Instance.SendAnaliticsHit("Garage", "Bought Vehicle Coin", Vehicle.GetUIName, -1);
        }

        
        // Only r, g and b of the default colour are copied into the custom colour, and
        // CurrentColour "Custom" selects it as the car's colour.
        colour c = new colour();

        ColourData data = Vehicle.GetDefaultColour;

        c.b = data.colour.b;
        c.g = data.colour.g;
        c.r = data.colour.r;




        currentVehicle.customColour = c;

        currentVehicle.CurrentColour = "Custom";

        // The save is written only after all the fields above are set.
        SaveGameHandler.instance.SaveLocal(false);
    }

    public void PurchaseWithIAP(PurchasableItem BuyItem)
    {
        Debug.Log(BuyItem.description);
        Unibiller.initiatePurchase(BuyItem, string.Empty);
    }

    public void RequestPatternPurchese(PatternData Pattern)
    {
        MainUIControler.Instance.OpenBuyPattern(Pattern, BuyPatternCoins);
    }

    /// <summary>
    /// The stored stat minus one is the price index. For example, acceleration 2 gives level 1 and
    /// a price of 100; after the purchase acceleration becomes 3 and level 2 is returned. When
    /// level is 5 or more, nothing is bought and level comes back unchanged. The analytics hit is
    /// sent either way, with the type name and the level joined together.
    /// </summary>
    public int PurchaseUpgrade(UpgradeType Type)
    {
        int level = 0;
        switch (Type)
        {
            case UpgradeType.Acceleration:
                level = SaveGameHandler.instance.GetCar().acceleration;
                level--;
                break;
            case UpgradeType.Breakes:
                level = SaveGameHandler.instance.GetCar().brakes;
                level--;
                break;
            case UpgradeType.Handeling:
                level = SaveGameHandler.instance.GetCar().handling;
                level--;
                break;
            case UpgradeType.Speed:
                level = SaveGameHandler.instance.GetCar().topSpeed;
                level--;
                break;
            default:
                // With an unknown type, topSpeed is used as the index without subtracting one, and
                // an error is logged.
                level = SaveGameHandler.instance.GetCar().topSpeed;
                Debug.LogError("Upgradue button no type");
                break;
        }
        if (level < UpgradePrices.Length)
        {
            if (UpgradePrices[level] <= CurrencyManager.Instance.CheckBalance())
            {
                CurrencyManager.Instance.Withdraw(UpgradePrices[level]);
                switch (Type)
                {
                    case UpgradeType.Acceleration:
                        SaveGameHandler.instance.GetCar().acceleration++;
                        break;
                    case UpgradeType.Breakes:
                        SaveGameHandler.instance.GetCar().brakes++;
                        break;
                    case UpgradeType.Handeling:
                        SaveGameHandler.instance.GetCar().handling++;
                        break;
                    case UpgradeType.Speed:
                        SaveGameHandler.instance.GetCar().topSpeed++;
                        break;
                    default:
                        level = SaveGameHandler.instance.GetCar().topSpeed;
                        Debug.LogError("Upgradue button no type");
                        break;
                }

                AchievementTriggerManager.Instance.HitTrigger("Found A Wrench");

                CarInfo car = SaveGameHandler.instance.GetCar();

                // Reaching 6 in all four stats fires the extra achievement.
                if (car.topSpeed == 6 && car.handling == 6 && car.brakes == 6 && car.acceleration == 6)
                {
                    AchievementTriggerManager.Instance.HitTrigger("Just The Way I Like It");
                }

                // The returned level is the next price index, for the caller.
                level++;



                SaveGameHandler.instance.SaveLocal(false);
            }
        }

        MainUIControler.Instance.SendAnaliticsHit("Customise", "Upgrade", Type.ToString() + level.ToString(), -1);

        return level;
    }



    private void BuyPatternCoins(PatternData Pattern)
    {
        if (CurrencyManager.Instance.CheckBalance() < Pattern.price)
        {
            MainUIControler.Instance.OpenPurchaseErrorCoin(Pattern.price - (int)CurrencyManager.Instance.CheckBalance(), Pattern.name);
         
        }
        else
        {
            // The pattern is added to the car and made its current colour before the coins are
            // withdrawn; both happen only when the balance covers the price.
            CarInfo temp = SaveGameHandler.instance.GetCar();
            temp.AddPaint(Pattern.name, true);
            temp.CurrentColour = Pattern.name;
            SaveGameHandler.instance.SetCar(temp);

            CurrencyManager.Instance.Withdraw(Pattern.price);

            MainUIControler.Instance.OpenPurchaseSuccess(ControlScript.Instance.carData.GetCurrentCar().GetUIName + ": " + Pattern.name, Pattern.name + " Unlocked");

            MainUIControler.Instance.Refresh();

            SaveGameHandler.instance.SaveLocal(false);

            // Analytics uses the equipped vehicle's UI name as the action and the pattern name as
            // the label.
            MainUIControler.Instance.SendAnaliticsHit("Customise", ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetUIName, Pattern.name, -1);
                
            // Rebuilds the custom properties hashtable after the colour change.
            CustomPropertiesHelper.instance.GenerateHashtable();

        }



    }


    public void RequestBuyPaint(PaintType type)
    {
        Car current = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
        // Basic paint costs coins and opens a confirmation with BuyPaint as its callback. Gold and
        // silver are in-app items, looked up by the car's gold or chrome ID with the premium flag
        // negated as the argument. Any other type does nothing.
        if (type == PaintType.basic)
        {

            MainUIControler.Instance.OpenPaintPurchase(type, BuyPaint, current);
        }
        else
        {
            PurchasableItem BuyItem;
            if (type == PaintType.gold)
            {
                BuyItem = Unibiller.GetPurchasableItemById(current.GetGoldID(!ControlScript.Instance.premiumVersion));
                MainUIControler.Instance.OpenIapPaint(BuyItem);
            }
            else if(type == PaintType.silver)
            {
                BuyItem = Unibiller.GetPurchasableItemById(current.GetChromeID(!ControlScript.Instance.premiumVersion));
                MainUIControler.Instance.OpenIapPaint(BuyItem);
            }
        }


    }


    public void BuyPaint()
    {
        Car current = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
        // Basic paint has a fixed price of 100 coins; with a balance of 30 the error shows 70
        // still needed.
        if (CurrencyManager.Instance.CheckBalance() >= 100)
        {
            CurrencyManager.Instance.Withdraw(100);
            // basicPaint is set to 1 on the equipped car's record.
            SaveGameHandler.instance.GetCar().basicPaint = 1;

            MainUIControler.Instance.OpenPurchaseSuccess("Basic Paint", "Basic paint unlocked");
            MainUIControler.Instance.Refresh();

            MainUIControler.Instance.SendAnaliticsHit("Customise", current.GetUIName, "Paint bought", -1);

            SaveGameHandler.instance.SaveLocal(false);

        }
        else
        {
            MainUIControler.Instance.OpenPurchaseErrorCoin((int)(100 - CurrencyManager.Instance.CheckBalance()), "Basic Paint");
        }
    }


    /// <summary>
    /// Performs the same unlock as a coin purchase but logs it as an in-app purchase; equip
    /// defaults to true.
    /// </summary>
    public void VehiclePurchedWithIAP(Car current, bool instore, bool equip = true)
    {
        UnlockCar(current, instore, equip, true);
    }

    public void PaintPurchesedWithIAP(Car current, PaintType type, bool instore, PurchasableItem item = null)
    {

        CarInfo currentCarInfo = SaveGameHandler.instance.GetCar(current.GetSaveName);

        // Gold and silver each add their paint, set PaintType and reset CurrentColour to "white";
        // any other type adds no paint.
        if (type == PaintType.gold)
        {
            currentCarInfo.AddPaint("Gold", true);
            currentCarInfo.PaintType = PaintType.gold;
            MainUIControler.Instance.SendAnaliticsHit("Customise", current.GetUIName, "Gold", -1);
            currentCarInfo.CurrentColour = "white";
        }
        else if (type == PaintType.silver)
        {
            currentCarInfo.AddPaint("Silver", true);
            currentCarInfo.PaintType = PaintType.silver;
            currentCarInfo.CurrentColour = "white";
            MainUIControler.Instance.SendAnaliticsHit("Customise", current.GetUIName, "Silver", -1);
        }

        // The custom colour is set to white (1, 1, 1) for every type, and the record is stored
        // back with SetCar before saving.
        colour c = new colour();
        c.b = c.g = c.r = 1f;

        currentCarInfo.customColour = c;

        SaveGameHandler.instance.SetCar(currentCarInfo);
        SaveGameHandler.instance.SaveLocal(false);

        // item must be given when instore is true, because its name is shown in the success
        // dialog.
        if (instore)
        {
            MainUIControler.Instance.OpenPurchaseSuccess(item.name, string.Empty);
        }
        MainUIControler.Instance.Refresh();
    }
}
