/*
 * Handles the first-run panel where the player enters a name. Both exits filter the name through
 * BannedWords, store it in PhotonNetwork and the save data, and destroy the panel. Quick play
 * joins a random room when connected. Otherwise it refreshes the server connection, shows an error
 * and returns to the landing menu.
 */
using UnityEngine;

public class FirstTimeMenu : MonoBehaviour
{

    [SerializeField]
    UIInput PlayerName;
    [SerializeField]
    GameObject pannel;
    [SerializeField]
    NotificationPannel Note;

    public static FirstTimeMenu instance;

    void Awake()
    {
        // Static access point; whichever instance wakes last overwrites it.
        instance = this;
    }


    public void GotoQuick()
    {
        SaveName();
        Open(false);
        if (PhotonNetwork.connected)
        {
            RandomMatchmaker.Instance.JoinRandomGame();
        }
        else
        {
            PhotonConnection.Instance.RefreshServer();
            MainUIControler.Instance.OpenError("Not Connected", "Attempting to reconnect. Please check your network settings");
            MainUIControler.Instance.GoToLanding();
        }
        
    }

    public void GotoMenu()
    {
        SaveName();
        MainUIControler.Instance.GoToLanding();
        Open(false);
    }

    void SaveName()
    {
        string filteredName = BannedWords.checkSwearing(PlayerName.value);
        PhotonNetwork.playerName = filteredName;
        SaveGameHandler.instance.SetPlayerName(filteredName);
        PlayerLevel.Instance.RefreshMenu();
    }

    public void Open(bool isFirst)
    {
        Note.ActivateCam(isFirst);
        if (isFirst)
        {
            pannel.SetActive(true);
        }
        else
        {
            Destroy(pannel);
        }
    }
}
