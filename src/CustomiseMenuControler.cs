/*
 * Drives the vehicle customise screen and its three panels: paints, patterns and upgrades. Each
 * Open method first closes the other two panels, then fills its own from the save data in
 * SaveGameHandler and the car catalogue in ControlScript.Instance.carData. The paint and pattern
 * panels read currentCar's Custom flag and preview on that 3D vehicle icon, so it must be set
 * before they open. Preview methods only change the icon. Methods that apply a choice also write
 * the equipped CarInfo, save it locally and refresh the main UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CustomiseMenuControler : MonoBehaviour {
    /// <summary>
    /// Pattern buttons built by loadPatterns. An empty list is how the code tells that the pattern
    /// panel is not loaded; ClosePaterns destroys the buttons and empties the list.
    /// </summary>
    [SerializeField] List<CustomPatternUI> PatternsIcons;
    [SerializeField] CustomPatternUI PatternPrefab;
    [SerializeField] UIGrid Grid;
    [SerializeField] Transform IconSpawn;
    [SerializeField] UIScrollView View;
    [SerializeField] UILabel NoLable;
    [SerializeField] UIButton BuyTextureButton;
    [SerializeField] UILabel TexturePrice;
    [SerializeField] Transform[] Camerapos;
    /// <summary>
    /// Set by GarageControler.OpenCustomise and destroyed by CloseCustom.
    /// </summary>
    [HideInInspector] public UIVehicleicon currentCar;
    
    #region Color Stuff
    [SerializeField] UIWidget PaintArea;
    #region Advanced Values
    [SerializeField] AdvancedPaint Advanced;
    #endregion Advanced Values
    /// <summary>
    /// Index 0 is the basic paint button, 1 is silver and 2 is gold, as OpenPaints sets them up.
    /// </summary>
    [SerializeField] PaintScript[] Paints;
    #endregion Color Stuff

    #region Up Grades
    [SerializeField] UIWidget Upgrade;
    [SerializeField] UpgradeButtons[] Upgrades;
    #endregion Upgrades

    #region Patterns
    /// <summary>
    /// The current camo.
    /// </summary>
    [SerializeField] private PatternData _selectedPattern;
    /// <summary>
    /// The buy button.
    /// </summary>
    [SerializeField] private UILabel buyButton;
    /// <summary>
    /// The buy price.
    /// </summary>
    [SerializeField] private UILabel buyPrice;
    /// <summary>
    /// The name of the camo.
    /// </summary>
    [SerializeField] private UILabel camoName;

    /// <summary>
    /// The pattern UI.
    /// </summary>
    [SerializeField] private GameObject patternUI;

    #endregion Pattern stuff

    /// <summary>
    /// Reparents the vehicle icon under IconSpawn. Then it opens paints for a customisable car, and
    /// upgrades for any other car or when no icon is set.
    /// </summary>
    public void OpenCustom() {
		gameObject.SetActive(true);

        if (currentCar) {
            currentCar.SetParent(IconSpawn, true);

            if (currentCar.Custom == true)
                OpenPaints();
            else 
                OpenUpgrades();
        } else OpenUpgrades();
    }

    public void Refresh() {
        // An empty icon list means the pattern panel is not loaded, so whichever of the paint or
        // upgrade panels is visible is reopened to rebuild it. With patterns loaded, each pattern
        // icon is refreshed against the equipped vehicle instead.
        if (PatternsIcons.Count == 0) {
            if (PaintArea.gameObject.activeSelf) OpenPaints();
            else if (Upgrade.gameObject.activeSelf) OpenUpgrades();
            else { }
        }
        else
        {
            CarData data = ControlScript.Instance.carData;
            Car temp = data.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
            foreach (CustomPatternUI item in PatternsIcons)
            {
                item.Refresh(temp.GetVehicleType, temp.GetName);
            }
        }
        // Runs on every path, so currentCar must be set before Refresh is called.
        currentCar.setCar();
    }

    public void CloseCustom() {
		gameObject.SetActive(false);
        // The field keeps the destroyed icon. Unity's overloaded null check then reports it as
        // null, so the next GarageControler.OpenCustomise spawns a fresh icon.
        if (currentCar) {
            Destroy(currentCar.gameObject);
        }
        ClosePaterns();
        CloseUpgrades();
        ClosePaints();
    }

    #region Textures

    public void OpenPaterns() {
        CloseUpgrades();
        ClosePaints();

        if (currentCar.Custom) {
            NoLable.text = string.Empty;
            // Patterns are built only when none exist. ClosePaterns empties the list, so reopening
            // the panel rebuilds them.
            if (PatternsIcons.Count == 0) {
                StartCoroutine(loadPatterns());
            }

            patternUI.SetActive(true);
        }
        else
        {
            OpenInvalid();
        }
    }

	private void ClosePaterns() {
        if (PatternsIcons.Count != 0) {
            for (int i = 0; i < PatternsIcons.Count; i++) {
                Destroy(PatternsIcons[i].gameObject);
            }
            PatternsIcons = new List<CustomPatternUI>();
        }

        patternUI.SetActive(false);

        View.ResetPosition();
	}
	#endregion Textures

	#region Paints
    public void OpenPaints() {
        CloseUpgrades();
        ClosePaterns();

        if (currentCar.Custom) {
            NoLable.text = string.Empty;
            CarData data = ControlScript.Instance.carData;
            Car temp = data.GetCurrentCar();

            Advanced.gameObject.SetActive(false);
            PaintArea.gameObject.SetActive(true);

            // Paint ownership comes from the save data for this vehicle type.
            CarInfo Info = SaveGameHandler.instance.GetCar(temp.GetVehicleType);
            
            // A basicPaint of 0 shows the basic button with a 100cr price. Any other value uses
            // the Setup overload with false, which is the flag the gold and silver buttons get for
            // whether that paint is the equipped type.
            if (Info.basicPaint == 0)
                Paints[0].Setup("100cr", this);
            else {
                Paints[0].Setup(this, false);
            }

            // CheckPaintExists returns an index into paintBought, or -1 when this car has no such
            // paint; in that case the gold button is not set up.
            int CheckPaints = Info.CheckPaintExists("Gold");

            // Only logs the name of each non-consumable store item; no state changes.
            for (int i = 0; i < Unibiller.AllNonConsumablePurchasableItems.Length; i++)
            {
                Debug.Log("<b>Unibiller non consume items: " + Unibiller.AllNonConsumablePurchasableItems[i].name + "</b>");
            }

            
            if (CheckPaints != -1) {
                // Bought gold shows as selected when gold is the equipped paint type. Unbought
                // gold shows the store's localised price for this car's gold item.
                if (Info.paintBought[CheckPaints].bought) {
                    Paints[2].Setup(this, Info.PaintType == PaintType.gold);
                }
                else {
                    Debug.Log("Gold Id: " + temp.GetGoldID(true));
                    Paints[2].Setup(Unibiller.GetPurchasableItemById(temp.GetGoldID(true)).localizedPriceString, this);
                }
            }

            // The same index lookup is repeated for silver, which goes on Paints[1].
            CheckPaints = Info.CheckPaintExists("Silver");

            if (CheckPaints != -1) {
                if (Info.paintBought[CheckPaints].bought) {
                    Paints[1].Setup(this, Info.PaintType == PaintType.silver);
                }
                else {
                    DB.Log(DB.Zentator, "Chrome ID:" + temp.GetChromeID(true));
                    Paints[1].Setup(Unibiller.GetPurchasableItemById(temp.GetChromeID(true)).localizedPriceString, this);
                }
            }           
        }
        else {
            OpenInvalid();
        }
    }

    private void OpenInvalid() {
        NoLable.text = "Not avaliable for this vehicle";
    }

    private void ClosePaints() {
        PaintArea.gameObject.SetActive(false);
        Advanced.gameObject.SetActive(false);

        // Guarded because CloseCustom can run when no vehicle icon was ever set.
        if (currentCar)
            currentCar.setCar();
    }
    #endregion Paints

    #region Upgrades
    public void OpenUpgrades() {
        NoLable.text = string.Empty;
        ClosePaterns();
        ClosePaints();
        Upgrade.gameObject.SetActive(true);

        CarInfo info = SaveGameHandler.instance.GetCar();
        // The achievement trigger fires each time the upgrades panel opens while all four upgrade
        // levels equal 6.
        if (info.topSpeed == 6 && info.handling == 6 && info.brakes == 6 && info.acceleration == 6) {
            AchievementTriggerManager.Instance.HitTrigger("Just The Way I Like It");
        }

        // Every upgrade button reads its values from the same CarInfo.
        foreach (UpgradeButtons item in Upgrades) {
            item.SetUp(info);
        }
    }
	
	private void CloseUpgrades() {
        Upgrade.gameObject.SetActive(false);
	}
    #endregion Upgrades


    #region Pattern Stuff

    /// <summary>
    /// Loads the patterns.
    /// </summary>
    /// <returns>The patterns.</returns>
    public IEnumerator loadPatterns() {
        // Everything up to the final yield runs in the frame the coroutine starts, so the icons
        // exist as soon as OpenPaterns returns.
        CarData Data = ControlScript.Instance.carData;
        Car temp = Data.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());

        MainUIControler.Instance.SendAnaliticsScreenHit("Pattern Menu");

        for (int i = 0; i < Data.NumberOfPatterns; i++) {
            PatternData patternData = Data.GetPatternbyInt(i);

            // Patterns priced 0 get no icon, but they can still become the selected pattern below.
            if (patternData.price != 0) {
                CustomPatternUI holder = Instantiate(PatternPrefab) as CustomPatternUI;
                holder.Setup(Data.GetPatternbyInt(i), temp.GetVehicleType, temp.GetName, this);
                // Assigning transform.parent keeps the world scale, so the local scale is set back
                // to 1 to fit the grid.
                holder.transform.parent = Grid.transform;
                holder.transform.localScale = new Vector3(1, 1, 1);
                PatternsIcons.Add(holder);
            }

            // Case-insensitive match against the saved colour name. A later match overwrites an
            // earlier one.
            if (patternData.name.ToLower() == SaveGameHandler.instance.GetCar().currentColour.ToLower()) {
                _selectedPattern = patternData;
            }
            
            
        }

        // When no pattern matched and the selected name is still empty, the pattern at index 2
        // becomes the selection.
        if (_selectedPattern.name == string.Empty)
        {
            _selectedPattern = Data.GetPatternbyInt(2);
        }

        // The buy button text depends on _selectedPattern, so it is set only after the selection
        // is settled.
        RefreshBuyButton();

        // Grid and scroll view are laid out once, after all icons are added.
        Grid.Reposition();
        View.ResetPosition();

        yield return new WaitForEndOfFrame();
    }

    public void ShowGold() {
        PreiviewPattern(ControlScript.Instance.carData.GetPatternbyName("Gold"));
    }

    public void ShowSilver() {
        PreiviewPattern(ControlScript.Instance.carData.GetPatternbyName("Silver"));
    }

    private void RefreshBuyButton() {
        // Owned patterns get SET and OWNED. Otherwise the price is shown; for example, a price of
        // 500 gives 500 CR.
        if (SaveGameHandler.instance.OwnPremiumSkins(SaveGameHandler.instance.GetCar().name, _selectedPattern.name)) {
            buyButton.text = "SET";
            buyPrice.text = "OWNED";
        }
        else {
            buyButton.text = "BUY";
            buyPrice.text = _selectedPattern.price + " CR";
        }
        camoName.text = CustomPatternUI.SplitAtCaptial(_selectedPattern.name);
    }

    public void PreiviewPattern(PatternData data) {
        // Sets the selection that BuyPattern acts on and previews it on the vehicle without
        // saving.
        _selectedPattern = data;
        RefreshBuyButton();
        currentCar.Preview(data);
    }

    public void BuyPattern() {
        // This is the same ownership check as RefreshBuyButton, so SET equips the pattern and
        // saves, while BUY hands it to PurchaseManager.
        if (SaveGameHandler.instance.OwnPremiumSkins(SaveGameHandler.instance.GetCar().name, _selectedPattern.name)) {
            SaveGameHandler.instance.GetCar().CurrentColour = _selectedPattern.name;
            SaveGameHandler.instance.SaveLocal();
            MainUIControler.Instance.Refresh();
            CustomPropertiesHelper.instance.GenerateHashtable();
        }
        else {
            PurchaseManager.Instance.RequestPatternPurchese(_selectedPattern);
        }
    }
    #endregion Pattern Stuff
    /// <summary>
    /// Called when the random button is pressed in the UI
    /// </summary>
    public void RandomColour() {
        ColourData testColour = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetDefaultColour;
        // Each channel is drawn from 0 to 1. The result is only previewed, never saved.
        testColour.colour = new Color(Random.Range(0f,1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        currentCar.Preview(testColour);
    }
    /// <summary>
    /// Called when next button is pressed on Basic paint UI
    /// </summary>
    public void PreiviewColour() {
        // Advances the vehicle's basic colour cycle without saving anything.
        currentCar.NextBasic();
    }
    /// <summary>
    /// Called when the use button is pressed on the Basic paint menu
    /// </summary>
    public void NextColour() {
        // Advances the cycle one step and saves the colour it returns as the car's basic paint,
        // named Custom.
        ColourData temp = currentCar.NextBasic();
        CarInfo info = SaveGameHandler.instance.GetCar();
        info.CurrentColour = "Custom";
        info.SetColour(temp.colour);
        info.PaintType = PaintType.basic;
        SaveGameHandler.instance.SaveLocal();
        AchievementTriggerManager.Instance.CurrentColour = temp.name;
		MainUIControler.Instance.SendAnaliticsHit("Customise", "Paint", "Preset");
        MainUIControler.Instance.Refresh();
    }
    /// <summary>
    /// Uses the colour.
    /// </summary>
    /// <param name="newColour">New colour.</param>
    /// <param name="apply">If set to <c>true</c> apply.</param>
    public void UseColour(Color newColour, bool apply = false) {
        ColourData Temp = new ColourData();
        Temp.name = "Custom";
        Temp.colour = newColour;
        currentCar.Preview(Temp);
        // Without apply only the preview changes. With it, the colour is stored as basic paint and
        // the save is written.
        if (apply) {
            CarInfo info = SaveGameHandler.instance.GetCar();
            info.PaintType = PaintType.basic;
            info.SetColour(newColour);
            info.CurrentColour = "Custom";
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal();
            MainUIControler.Instance.Refresh();
            // Set to Custom first, then replaced with Red when the saved colour passes the check
            // below.
            AchievementTriggerManager.Instance.CurrentColour = "Custom";
            // Color channels run 0 to 1: full red with green and blue under 20 of 255.
            if (newColour.r == 1 && newColour.g < 20 / 255f && newColour.b < 20 / 255f) {
                AchievementTriggerManager.Instance.CurrentColour = "Red";
            }

            MainUIControler.Instance.SendAnaliticsHit("Customise", "Paint", "Advanced");
        }
    }
    /// <summary>
    /// Open/Closes the advanced menu
    /// </summary>
    public void toggleAdvance() {
        // active is read before anything changes. If the advanced panel is showing, the paint area
        // comes back and OpenPaints rebuilds it. If it is hidden, the paint area is hidden and
        // Advanced.SetUp gets the saved colour with true.
        bool active = Advanced.gameObject.activeSelf;
        PaintArea.gameObject.SetActive(active);
        Advanced.SetUp(SaveGameHandler.instance.GetCar().GetColour(), this, !active);
        if (active) {
            OpenPaints();
            currentCar.setCar();
        }
    }
    /// <summary>
    /// Called when the current vehicale has the gold paitn equiped or equips it.
    /// </summary>
    public void EquipGold() {
        // Toggles gold: when gold is equipped the car goes back to basic paint, otherwise gold is
        // equipped.
        CarInfo info = SaveGameHandler.instance.GetCar();

        // r, g and b set to 1 give white, which both branches store as the custom colour.
        colour temp = new colour();
        temp.b = temp.g = temp.r = 1;

        if (info.PaintType == PaintType.gold) {
            info.PaintType = PaintType.basic;
            CustomPropertiesHelper.instance.paintType = PaintType.basic;
            info.customColour = temp;
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal();
            MainUIControler.Instance.Refresh();
        }
            
        else {
            info.PaintType = PaintType.gold;
            info.customColour = temp;
            // Equipping also sets the colour name to White; switching back to basic leaves the
            // name as it was.
            info.CurrentColour = "White";
            CustomPropertiesHelper.instance.paintType = PaintType.gold;
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal();
            MainUIControler.Instance.Refresh();
        }
    }

    /// <summary>
    /// Called when the current vehicle has the silver paint on equipped or equips it.
    /// </summary>
    public void EquipSilver() {
        // The same toggle as EquipGold, but for silver. Apart from logging, the two methods differ
        // only in the paint type they use.
        CarInfo info = SaveGameHandler.instance.GetCar();

        colour temp = new colour();
        temp.b = temp.g = temp.r = 1;

        if (info.PaintType == PaintType.silver) {
            Debug.Log("THIS IS HAPPENING");
            info.PaintType = PaintType.basic;
            CustomPropertiesHelper.instance.paintType = PaintType.basic;
            info.customColour = temp;
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal();
            MainUIControler.Instance.Refresh(); 
        }
        else {
            Debug.Log("THIS IS HAPPENING");
            info.PaintType = PaintType.silver;
            info.customColour = temp;
            info.CurrentColour = "White";
            CustomPropertiesHelper.instance.paintType = PaintType.silver;
            SaveGameHandler.instance.SetCar(info);
            SaveGameHandler.instance.SaveLocal();
            MainUIControler.Instance.Refresh(); 
        }
        Debug.Log("Current color: " + info.currentColour);
    }
    /// <summary>
    /// Called when the Reset button is pressed in teh UI.
    /// </summary>
    public void ResetCar() {
        Car car = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
        // Cars that are not customisable are left untouched.
        if (car.isCustomizable) {
            ColourData data = car.GetDefaultColour;
            CarInfo info = SaveGameHandler.instance.GetCar();
            info.CurrentColour = data.name;
            // The colour name, colour and paint type are all reset to the car's default with basic
            // paint before saving.
            info.SetColour(data.colour, false);
            info.PaintType = PaintType.basic;
            SaveGameHandler.instance.SaveLocal();
            MainUIControler.Instance.Refresh();
            currentCar.Preview(data);
        }
    }
}
