/*
 * Shows the upgrade ladder for one car stat. SetUp reads that stat's level for the configured
 * UpgradeType. setButtons leaves only the next level's button active and shows its price.
 * BuyUpgrade asks the purchase manager for a new level and redraws.
 */
using System;
using UnityEngine;

public class UpgradeButtons : MonoBehaviour {
    [SerializeField]
    UIButton[] upgradeLevel;
    [SerializeField]
    private UpgradeType Type;
    [SerializeField]
    UILabel Price;

    int [] UpgradePrices = {25,100,250,500,1250};
    int currentlevel;

    public void SetUp(CarInfo info)
    {
        switch (Type)
        {
            case UpgradeType.Acceleration:
                currentlevel = info.acceleration;
                break;
            case UpgradeType.Breakes:
                currentlevel = info.brakes;
                break;
            case UpgradeType.Handeling:
                currentlevel = info.handling;
                break;
            case UpgradeType.Speed:
                currentlevel = info.topSpeed;
                break;
            default:
                Debug.LogError("Upgradue button no type");
                break;
        }
        // Turns the stored level into a zero-based button index. For example, a level of 3 gives
        // 2, which enables the third button, while a level of 6 gives 5 and shows MAXED.
        currentlevel--;
        setButtons();
    }

    void setButtons()
    {
        foreach (UIButton button in upgradeLevel)
        {
            button.enabled = false;
            button.state = UIButtonColor.State.Disabled;
        }
        if (currentlevel < 5)
        {
            upgradeLevel[currentlevel].enabled = true;
            upgradeLevel[currentlevel].state = UIButtonColor.State.Normal;
            Price.text = PurchaseManager.Instance.getUpgradePrice(currentlevel) + " cr";
            Price.color = Color.yellow;
        }
        else
        {
            Price.text = "MAXED";
            Price.color = Color.green;
        }
    }

    public void BuyUpgrade()
    {
        int newLevel = PurchaseManager.Instance.PurchaseUpgrade(Type);

        // An unchanged level means the purchase did not go through. The red warning stays for two
        // seconds before setButtons restores the normal price.
        if (newLevel == currentlevel)
        {
            currentlevel = newLevel;
            Price.text = "not enough credits";
            Price.color = Color.red;
            Invoke("setButtons", 2);
        }
        else
        {
            currentlevel = newLevel;
            setButtons();
        }
    }
}
