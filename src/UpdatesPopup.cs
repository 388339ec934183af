/*
 * A popup that shows one update page at a time, starting from OpeningPage, and wraps around when
 * paging in either direction. On web player platforms it hides the mobile pumpkin object and shows
 * the web one instead.
 */
using UnityEngine;

public class UpdatesPopup : MonoBehaviour {

    public static UpdatesPopup Instance;
    public GameObject[] UpdatePage;
    public int OpeningPage;
    int CurrentPage;

    public GameObject PumpkinMobile;
    public GameObject PumpkinWeb;

	// Use this for initialization
	void Start () 
    {
        Instance = this;
        UpdatePage[OpeningPage].SetActive(true);
        CurrentPage = OpeningPage;

        if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            PumpkinMobile.SetActive(false);
            PumpkinWeb.SetActive(true);
        }


    }

    public void NextPage()
    {
        UpdatePage[CurrentPage].SetActive(false);
        CurrentPage++;
        // With 3 pages, NextPage from index 2 wraps to 0, and PrevPage from 0 wraps to 2.
        if(CurrentPage >= UpdatePage.Length)
        {
            CurrentPage = 0;
        }
        UpdatePage[CurrentPage].SetActive(true);
    }

    public void PrevPage()
    {
        UpdatePage[CurrentPage].SetActive(false);
        CurrentPage--;
        if (CurrentPage < 0)
        {
            CurrentPage = UpdatePage.Length - 1;
        }
        UpdatePage[CurrentPage].SetActive(true);
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }
}
