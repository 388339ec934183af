/*
 * Shows one premium paint pattern in the customise menu and handles buying or applying it. Setup
 * decides whether the pattern applies to the current vehicle, hides the entry if it does not, and
 * shows either the owned state or the credit price. Refresh repeats the ownership display using
 * the availability fixed in Setup. Buy applies an owned pattern to the saved car or asks
 * PurchaseManager to buy it.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon;


public class CustomPatternUI : MonoBehaviour {
    [SerializeField]
    private UITexture DisplayPattern;
    [SerializeField]
    private UILabel NameLable;
    [SerializeField]
    private UILabel PriceLable;
    [SerializeField]
    private UILabel ButtonLabel;
    private bool isOwned;
    private PatternData _data;
    [SerializeField]
    private GameObject lockTexture;
    private bool Available = true;
    /// <summary>
    /// Static, so every entry shares the controller passed to the first Setup; later arguments are
    /// ignored.
    /// </summary>
    private static CustomiseMenuControler contoler = null;
    public UITexture GetDisplayPattern {
        get { return DisplayPattern; }
    }
    public void Setup(PatternData data, Vehicles currentVehicle, string CurentVehclestring, CustomiseMenuControler contolerset) {
        _data = data;
        if (contoler == null)
            contoler = contolerset;
        bool useDefult = true;
        // Free patterns return here with only the data stored: labels, texture and lock are left
        // as they are, and Available stays true.
        if (data.price == 0)
            return;
        else {
            // A non-empty vehicle list makes the pattern available only for the listed vehicles;
            // an empty list means every vehicle.
            if (data.applicableVehicles.Length > 0) {
                Available = false;
                foreach (Vehicles vehcle in data.applicableVehicles) {
                    if (vehcle == currentVehicle) {
                        Available = true;
                        // A match leaves the displayed texture as it is, while an unrestricted
                        // pattern gets its texture from data.pattern below.
                        useDefult = false;
                        break;
                    }
                }
            }
            else
                Available = true;
        }
        NameLable.text = SplitAtCaptial(data.name);
        if (Available) {
            // Ownership is looked up by vehicle string and pattern name.
            isOwned = SaveGameHandler.instance.OwnPremiumSkins(CurentVehclestring, data.name);
            if (useDefult)
                DisplayPattern.mainTexture = data.pattern.mainTexture;
            if (isOwned) {
                ButtonLabel.text = "SET";
                PriceLable.text = "OWNED";
                PriceLable.color = Color.green;
                lockTexture.SetActive(false);
            }
            else {
                PriceLable.text = data.price + " Credits";
                ButtonLabel.text = "BUY";
                lockTexture.SetActive(true);
            }
        }
        else {
            gameObject.SetActive(false);
            ButtonLabel.text = "NA";
            PriceLable.text = string.Empty;
        }
    }
    public void Refresh(Vehicles vehicles, string CurentVehclestring) {
        if (Available) {
            isOwned = SaveGameHandler.instance.OwnPremiumSkins(CurentVehclestring, _data.name);
            DisplayPattern.mainTexture = _data.pattern.mainTexture;
            if (isOwned) {
                ButtonLabel.text = "SET";
                PriceLable.text = "OWNED";
                lockTexture.SetActive(false);
            }
            else {
                PriceLable.text = _data.price + " Credits";
                ButtonLabel.text = "BUY";
                lockTexture.SetActive(true);
            }
        }
        else {
            gameObject.SetActive(false);
            ButtonLabel.text = "NA";
            PriceLable.text = string.Empty;
        }
    }
    public void Buy() {
        // An owned pattern is stored as the saved car's colour by name, saved, previewed, and the
        // menu and property hashtable are regenerated; otherwise the request goes to
        // PurchaseManager.
        if (isOwned) {
            SaveGameHandler.instance.GetCar().CurrentColour = _data.name;
            SaveGameHandler.instance.SaveLocal(false);
            contoler.PreiviewPattern(_data);
            MainUIControler.Instance.Refresh();
            CustomPropertiesHelper.instance.GenerateHashtable();
        }
        else {
            PurchaseManager.Instance.RequestPatternPurchese(_data);
        }
    }
    public void Preview() {
        contoler.PreiviewPattern(_data);
    }
    public static string SplitAtCaptial(string Text) {
        // IgnorePatternWhitespace drops the spaces written inside the pattern. A space is inserted
        // before an uppercase letter that follows an uppercase and precedes a lowercase, before
        // any uppercase that follows a non-uppercase character, and between a letter and a
        // non-letter. Example: TigerStripes2 becomes Tiger Stripes 2. No space is added at the
        // start, since every lookbehind needs a preceding character.
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(
                     "(?<=[A-Z])(?=[A-Z][a-z]) |" +
            "(?<=[^A-Z])(?=[A-Z]) |" +
            "(?<=[A-Za-z])(?=[^A-Za-z])",
                            System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);

        string readable = r.Replace(Text, " ");
        return readable;
    }
}
