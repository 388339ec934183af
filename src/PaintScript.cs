/*
 * Drives one paint-shop entry in the customise menu. One Setup overload shows the unowned state,
 * with preview and buy buttons and a price. The other shows the owned state, with a set button.
 * The button handlers then route by paint type, either to the shared menu controller or to the
 * purchase manager.
 */
using UnityEngine;

public class PaintScript : MonoBehaviour {

    [SerializeField]
    private GameObject BuyButton;
    [SerializeField]
    private GameObject PreviewButton;
    [SerializeField]
    private GameObject SetButton;
    [SerializeField]
    private GameObject Advanced;
    [SerializeField]
    private UILabel Price;
    [SerializeField]
    private UILabel EquipButton;

    /// <summary>
    /// Static, so every entry shares one controller. Only the first Setup call assigns it, and a
    /// controller passed later is ignored. Preview and Set need some Setup to have run first.
    /// </summary>
    static CustomiseMenuControler Menu;

    public PaintType type;

    #region button functions

    public void Setup(string iapPrice,CustomiseMenuControler cust)
    {
        if(Menu==null)Menu = cust;
        PreviewButton.SetActive(true);
        BuyButton.SetActive(true);
        SetButton.SetActive(false);
        Price.text=iapPrice;
        // Basic paint hides the advanced control while unowned. For silver or gold the Advanced
        // object is left untouched.
        if(type == PaintType.basic) Advanced.SetActive(false);
    }

    public void Setup(CustomiseMenuControler cust,bool equiped=false)
    {
        if (Menu == null) Menu = cust;
        PreviewButton.SetActive(false);
        BuyButton.SetActive(false);
        SetButton.SetActive(true);
        Price.text=string.Empty;
        // Only silver and gold get equip text. The equiped flag picks between Unequip and Equip.
        if(type == PaintType.basic)Advanced.SetActive(true);
        else if (equiped) EquipButton.text = "Unequip";
        else EquipButton.text = "Equip";
    }

    public void Preview()
    {
        switch (type)
        {
            case PaintType.basic:
                Menu.PreiviewColour();
                break;
            case PaintType.silver:
                Menu.ShowSilver();
                break;
            case PaintType.gold:
                Menu.ShowGold();
                break;
        }
    }

    public void Buy()
    {
        switch (type)
        {
            case PaintType.basic:
                PurchaseManager.Instance.RequestBuyPaint(type);
                break;
            case PaintType.silver:
                PurchaseManager.Instance.RequestBuyPaint(type);
                break;
            case PaintType.gold:
                PurchaseManager.Instance.RequestBuyPaint(type);
                break;
        }
    }


    public void Set()
    {
        switch (type)
            {
                case PaintType.basic:
                    Menu.NextColour();
                    break;
                case PaintType.silver:
                    Menu.EquipSilver();
                    break;
                case PaintType.gold:
                    Menu.EquipGold();
                    break;
            }
    }
    #endregion
}
