/*
 * Opens one of four store pages set in the inspector through Application.OpenURL, with one public
 * method per store so each can be wired to its own UI button.
 */
using UnityEngine;

public class WebShop : MonoBehaviour {

    public string AndroidLink = string.Empty;
    public string AmazonLink = string.Empty;
    public string WP8Link = string.Empty;
    public string iOSLink = string.Empty;

    public void OpenAndroidLink()
    {
        Application.OpenURL(AndroidLink);
    }

    public void OpenAmazonLink()
    {
        Application.OpenURL(AmazonLink);
    }

    public void OpenWP8Link()
    {
        Application.OpenURL(WP8Link);
    }

    public void OpeniOSLink()
    {
        Application.OpenURL(iOSLink);
    }
}
