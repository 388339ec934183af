/*
 * Button callbacks that pass a shop request on to ControlScript, naming the item by the button's
 * parent object name. The results-screen versions instead read the text of a "Title" UILabel found
 * under the button's grandparent, so there the item name comes from the label rather than the
 * hierarchy.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour 
{
    public void BuyUpgrade()
    {
        ControlScript.Instance.BuyUpgrade(gameObject.transform.parent.gameObject.name);
    }

    public void RequestBuyCosmetic()
    {
        ControlScript.Instance.RequestBuyCosmetic(gameObject.transform.parent.gameObject.name);
    }

    public void RequestBuyCosmeticResults()
    {
        ControlScript.Instance.RequestBuyCosmetic(gameObject.transform.parent.transform.parent.FindChild("Title").GetComponent<UILabel>().text);
    }

    public void RequestBuyIAP()
    {
        ControlScript.Instance.RequestBuyIAP(gameObject.transform.parent.gameObject.name);
    }

    public void BuyIAP()
    {
        ControlScript.Instance.BuyIAP(gameObject.transform.parent.gameObject.name);
    }

    public void PreviewIAP()
    {
        ControlScript.Instance.PreviewIAP(gameObject.transform.parent.gameObject.name);
    }

    /// <summary>
    /// Both SelectIAP and SelectDecalResults apply the chosen item through UsePremiumColour.
    /// </summary>
    public void SelectIAP()
    {
        ControlScript.Instance.UsePremiumColour(gameObject.transform.parent.gameObject.name);
    }

    public void SelectDecalResults()
    {
        ControlScript.Instance.UsePremiumColour(gameObject.transform.parent.transform.parent.FindChild("Title").GetComponent<UILabel>().text);
    }
}
