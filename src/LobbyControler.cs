/*
 * Runs the multiplayer lobby: a landing panel that tracks Photon connection progress, and a server
 * panel where the player picks a game mode or browses joinable rooms. Mode buttons go through
 * OpenMode to RandomMatchmaker, and UpdateMode records the chosen mode in ServerType, which the
 * mode buttons and the filtered room list read. Room lists are rebuilt from
 * PhotonNetwork.GetRoomList into instantiated buttons; AllRooms selects the unfiltered or
 * mode-filtered builder, and a 10-second Invoke keeps the list refreshing. Most network actions
 * first pass through CheckConection, which shows an error and restarts the connection when
 * offline.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LobbyControler : MonoBehaviour {

   
    [SerializeField]
    private UIPanel LandingPanel;
    [SerializeField]
    private UIPanel ServerPanel;
    [SerializeField]
    private UILabel[] ServerLabels;
    [SerializeField]
    private UIWidget LandingConectedButtons;
    [SerializeField]
    private UIWidget LandingConectedIcon;
    [SerializeField]
    private UIWidget LandingFailedIcon;
    [SerializeField]
    private UILabel LandingConectingLabel;
    
    [SerializeField]
    private UILabel[] ConectionStatusLevels;

    [SerializeField]
    private UIWidget GooglePlay;

    [SerializeField]
    private ServerButtonScript ServerButtonPrfab;
    [SerializeField]
    private GameObject RoomButtonParent;
    [SerializeField]
    private UIGrid RoomGrid;
    [SerializeField]
    private UIGrid ModeGrid;
    [SerializeField]
    private UISprite ModeIcon;
    [SerializeField]
    private UILabel ModeName;
    [SerializeField]
    private UILabel ModeDiscrption;
    [SerializeField]
    private UILabel ModeStats;
    [SerializeField]
    private UILabel ListButton;
   
    /// <summary>
    /// Set by OpenAll and cleared by OpenMode. The four refresh methods check it and hand off to
    /// the matching builder, so either entry point produces the list it selects.
    /// </summary>
    private bool AllRooms = false;

    [SerializeField]
    private UIScrollView View;
    /// <summary>
    /// Null whenever no room list is built; DestroyGameList destroys the buttons and sets it back
    /// to null.
    /// </summary>
    private List<ServerButtonScript> ServerButtons;
    /// <summary>
    /// Mode used to filter rooms and to decide whether a mode button opens the room list or selects
    /// its mode.
    /// </summary>
    private ModeType ServerType;
    /// <summary>
    /// True from ConectingToServer until ConectedToServer, and only then does LandingUpdate poll
    /// the connection state.
    /// </summary>
    private bool Conecting = false;

    public void OpenLandingPanel()
    {
        CloseSeverPanel();
        // The GooglePlay widget is shown with the landing panel and hidden with the server panel.
        GooglePlay.gameObject.SetActive(true);
        LandingPanel.gameObject.SetActive(true);
    }

    public void OpenSeverPanel()
    {
        CloseLandingPanel();
        GooglePlay.gameObject.SetActive(false);
        ServerPanel.gameObject.SetActive(true);
        RoomGrid.gameObject.SetActive(false);
        ModeGrid.gameObject.SetActive(true);
        ListButton.text = "Room List";
        // OpenMode clears AllRooms, so the server panel always opens on the mode grid with
        // filtered rooms.
        OpenMode(ModeType.Random);
    }

    public void RefreshAllGameListEvent()
    {
        if (CheckConection())
        {
            if (!AllRooms)
            {
                RefreshGameListEvent();
                return;
            }
            RoomGrid.gameObject.SetActive(true);
            ModeGrid.gameObject.SetActive(false);
            // Both pending refresh Invokes are cancelled before rebuilding, so only one 10-second
            // cycle runs. Outside the lobby, PhotonConnection is asked to refresh instead, and no
            // list is built.
            if (PhotonNetwork.insideLobby)
            {
                CancelInvoke("RefreshGameList");
                CancelInvoke("RefreshAllGameList");
                RefreshAllGameList();
            }
            else
            {
                PhotonConnection.Instance.RefreshServer();
            }
        }
    }

    public void RefreshGameListEvent()
    {
        if (CheckConection())
        {
            if (AllRooms)
            {
                RefreshAllGameListEvent();
                return;
            }
            RoomGrid.gameObject.SetActive(true);
            ModeGrid.gameObject.SetActive(false);
            ListButton.text = "Back"; 
            // Same flow as RefreshAllGameListEvent, but this one also sets the list button to
            // "Back".
            if (PhotonNetwork.insideLobby)
            {
                CancelInvoke("RefreshGameList");
                CancelInvoke("RefreshAllGameList");
                RefreshGameList();
            }
            else
            {
                PhotonConnection.Instance.RefreshServer();
            }
        }
    }

    private void RefreshAllGameList()
    {
        if (CheckConection())
        {
            if (!AllRooms)
            {
                RefreshGameList();
                return;
            }
            if (ServerButtons != null)
            {
                DestroyGameList();
            }
            ServerButtons = new List<ServerButtonScript>();
            ServerButtonScript tempScript;
            if (PhotonNetwork.insideLobby)
            {
                foreach (RoomInfo room in PhotonNetwork.GetRoomList())
                {
                    // Full rooms are skipped: a room with 8 of 8 players gets no button, and one
                    // with 7 of 8 does.
                    if (room.playerCount < room.maxPlayers)
                    {
                        tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                        tempScript.ButtonSetUp(room, View);
                        // Setting transform.parent keeps world scale, so the local scale is reset
                        // to 1 afterwards to match the grid.
                        tempScript.transform.parent = RoomButtonParent.transform;
                        tempScript.transform.localScale = new Vector3(1, 1, 1);
                        ServerButtons.Add(tempScript);
                    }
                }
                // The Host and Back buttons are added after the rooms, so they always appear at
                // the end of the grid.
                tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                tempScript.Host();
                tempScript.transform.parent = RoomButtonParent.transform;
                tempScript.transform.localScale = new Vector3(1, 1, 1);
                ServerButtons.Add(tempScript);

                tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                tempScript.Back();
                tempScript.transform.parent = RoomButtonParent.transform;
                tempScript.transform.localScale = new Vector3(1, 1, 1);
                ServerButtons.Add(tempScript);

                // One refresh is scheduled; it passes control to the other when AllRooms does not
                // match, so the list keeps refreshing every 10 seconds.
                Invoke("RefreshAllGameList", 10);
            }
            else
            {
                // Outside the lobby the list holds only a Disconected button, and no further
                // refresh is scheduled.
                tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                tempScript.Disconected();
                tempScript.transform.parent = RoomButtonParent.transform;
                tempScript.transform.localScale = new Vector3(1, 1, 1);
                ServerButtons.Add(tempScript);
            }
            // The grid and scroll view are re-laid out after every rebuild so that the new buttons
            // are positioned.
            RoomGrid.Reposition();
            View.ResetPosition();
        }
    }

    private void RefreshGameList()
    {
        if (AllRooms)
        {
            RefreshAllGameList();
            return;
        }
        if (ServerButtons != null)
        {
            DestroyGameList();
        }
        ServerButtons = new List<ServerButtonScript>();
        ServerButtonScript tempScript;
        if (PhotonNetwork.insideLobby)
        {
            foreach (RoomInfo room in PhotonNetwork.GetRoomList())
            {
                if (room.playerCount < room.maxPlayers)
                {
                    // The room's "mode" property and ServerType are compared as integers. A
                    // missing property converts to 0, so such rooms match only the mode whose
                    // underlying value is 0.
                    if (Convert.ToInt32(room.customProperties["mode"]) == Convert.ToInt32(ServerType))
                    {
                        tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                        tempScript.ButtonSetUp(room, View);
                        tempScript.transform.parent = RoomButtonParent.transform;
                        tempScript.transform.localScale = new Vector3(1, 1, 1);
                        ServerButtons.Add(tempScript);
                    }
                }
            }
            tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
            tempScript.Host();
            tempScript.transform.parent = RoomButtonParent.transform;
            tempScript.transform.localScale = new Vector3(1, 1, 1);
            ServerButtons.Add(tempScript);

            tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
            tempScript.Back();
            tempScript.transform.parent = RoomButtonParent.transform;
            tempScript.transform.localScale = new Vector3(1, 1, 1);
            ServerButtons.Add(tempScript);

            // The filtered list reschedules itself every 10 seconds while the lobby is reachable.
            Invoke("RefreshGameList", 10);
        }
        else
        {
            tempScript = Instantiate(ServerButtonPrfab) as ServerButtonScript;
            tempScript.Disconected();
            tempScript.transform.parent = RoomButtonParent.transform;
            tempScript.transform.localScale = new Vector3(1, 1, 1);
            ServerButtons.Add(tempScript);
        }
        RoomGrid.Reposition();
        View.ResetPosition();
    }

    private void DestroyGameList()
    {
        if (ServerButtons != null)
        {
            foreach (ServerButtonScript term in ServerButtons)
            {
                Destroy(term.gameObject);
            }
            ServerButtons = null;
        }

        RoomGrid.Reposition();
        View.ResetPosition();
    }

    public void ConectingToServer()
    {
        Conecting = true;
        LandingFailedIcon.gameObject.SetActive(false);
        // All status labels show Photon's detailed connection state as text.
        SetConectionLabels(PhotonNetwork.connectionStateDetailed.ToString());
    }

    public void ConectedToServer()
    {
        Conecting = false;
        SetConectionLabels("Connected");
        // This hides the icon that LandingFailed shows and shows the landing buttons. If the
        // server panel is open, the room list is rebuilt at once.
        LandingConectedIcon.gameObject.SetActive(false);
        LandingConectedButtons.gameObject.SetActive(true);
        if (ServerPanel.gameObject.activeSelf)
        {
             RefreshAllGameList();
        }
    }

    public void LandingUpdate()
    {
        if (Conecting)
        {
            SetConectionLabels(PhotonNetwork.connectionStateDetailed.ToString());
        }
    }

    private void SetConectionLabels(string text)
    {
        foreach (UILabel term in ConectionStatusLevels)
        {
            term.text = text;
        }
    }

    //button
    public void RefeshConection()
    {
        // CheckConection also calls this whenever it finds no connection.
        PhotonController.Instance.shutdown = true;
        PhotonConnection.Instance.RefreshServer();
    }

    public void CloseAll()
    {
        CloseLandingPanel();
        CloseSeverPanel();
        GooglePlay.gameObject.SetActive(false);
    }

    public void CloseSeverPanel()
    {
        ServerPanel.gameObject.SetActive(false);
    }

    public void CloseLandingPanel()
    {
        LandingPanel.gameObject.SetActive(false);
    }

    public void SetVersion(string VersionNumber, string region, bool contected = true)
    {
        if (contected)
        {
            // For example, "1.2" and "eu" give "v1.2 (eu)". When not connected, VersionNumber is
            // written as it is, so any text can be passed.
            string label = "v" + VersionNumber + " (" + region + ")";
            foreach (UILabel term in ServerLabels)
            {
                term.text = label;
            }
        }
        else
        {
            foreach (UILabel term in ServerLabels)
            {
                term.text = VersionNumber;
            }
        }
    }

    #region modeButtons
    public void OpenMode(ModeType mode)
    {
        // AllRooms is cleared here, so any mode choice ends the unfiltered listing.
        AllRooms = false;
        RandomMatchmaker.Instance.ChangeServerMode(mode);
        View.ResetPosition();
    }

    /// <summary>
    /// Sets AllRooms until a mode is opened again. Meanwhile every refresh path builds the
    /// unfiltered list.
    /// </summary>
    public void OpenAll()
    {
        if (CheckConection())
        {
            ModeDiscrption.text = "Mode Description: \n JoinAnyserver";

            // ServerType is set directly, without going through OpenMode, so AllRooms stays true.
            // Nothing refreshes here; the next refresh builds the unfiltered list.
            ServerType = ModeType.Random;
            
            AllRooms = true;
            View.ResetPosition();
        }
    }

    public void OpenRandom()
    {
        // Pressing the button of the selected mode opens its room list. Otherwise an analytics
        // screen hit is sent and the mode is selected; each mode button below follows the same
        // pattern.
        if (ServerType == ModeType.Random)
        {
            RefreshGameListEvent();
        }
        else
        {
            MainUIControler.Instance.SendAnaliticsScreenHit("RandonmGameMode");
            OpenMode(ModeType.Random);
        }
    }

    public void OpenCoin()
    {
        if (ServerType == ModeType.CoinMode)
        {
            RefreshGameListEvent();
        }
        else
        {
            MainUIControler.Instance.SendAnaliticsScreenHit("Coin Mode");
            OpenMode(ModeType.CoinMode);
        }
    }

    public void OpenFlag()
    {
        if (ServerType == ModeType.FlagMode)
        {
            RefreshGameListEvent();
        }
        else
        {
            MainUIControler.Instance.SendAnaliticsScreenHit("Flag Mode");
            OpenMode(ModeType.FlagMode);
        }
    }

    public void OpenInfection()
    {
        if (ServerType == ModeType.InfectionMode)
        {
            RefreshGameListEvent();
        }
        else
        {
            MainUIControler.Instance.SendAnaliticsScreenHit("Infection Mode");
            OpenMode(ModeType.InfectionMode);
        }
    }

    public void OpenEndurance()
    {
        if (ServerType == ModeType.EnduranceRaceMode)
        {
            RefreshGameListEvent();
        }
        else
        {
            MainUIControler.Instance.SendAnaliticsScreenHit("Endurance Race Mode");
            OpenMode(ModeType.EnduranceRaceMode);
        }
    }

    public void OpenDeathmatch()
    {
        if (ServerType == ModeType.DeathmatchMode)
        {
            RefreshGameListEvent();
        }
        else
        {
            MainUIControler.Instance.SendAnaliticsScreenHit("Deathmatch Mode Mode");
            OpenMode(ModeType.DeathmatchMode);
        }
    }

    #endregion

    #region join

    public void RoomListTrigger()
    {
        // Toggles based on whether the room grid is active; the button label flips between "Room
        // List" and "Back".
        if (RoomGrid.gameObject.activeSelf)
        {
            CloseRooms();
            ListButton.text = "Room List";
        }
        else
        {
            ListButton.text = "Back";
            RefreshGameListEvent();
        }
    }

    public void CloseRooms()
    {
        RoomGrid.gameObject.SetActive(false);
        ModeGrid.gameObject.SetActive(true);
        // The room buttons are destroyed while the mode grid is shown again.
        DestroyGameList();
    }

    public void QuickPlay()
    {
        if (CheckConection())
        {
            RandomMatchmaker.Instance.JoinRandomGame();
        }
    }

    private bool CheckConection()
    {
        // Returns false when offline and, as a side effect, opens an error dialog and starts a
        // reconnect.
        if (PhotonNetwork.connected)
        {
            return true;
        }
        else 
        {
            MainUIControler.Instance.OpenError("Not Connected", "Attempting to reconnect. Please check your network settings");
            RefeshConection();
            return false;
        }
    }

    #endregion
   
    public void UpdateMode(BaseMode baseMode)
    {
        ModeName.text = baseMode.ModeName;
        ModeDiscrption.text = baseMode.ModeDiscription;
        ModeStats.text = " STATS:\n" + baseMode.GetStats();
        // Stores the mode's ThisMode as ServerType, so later filtered refreshes list only that
        // mode's rooms.
        ServerType = baseMode.ThisMode;
    }

    public void UpdateMode()
    {
        ModeName.text = "Random Mode";
        ModeDiscrption.text = "Loop through all game modes at random";
        ModeStats.text = string.Empty;
        // The parameterless overload describes the random rotation and resets ServerType to
        // Random.
        ServerType = ModeType.Random;
    }

    public void LandingFailed()
    {
        // The connecting icon is shown again, the landing buttons are hidden and the failure icon
        // appears; ConectingToServer hides that icon again.
        LandingConectedIcon.gameObject.SetActive(true);
        LandingConectedButtons.gameObject.SetActive(false);
        LandingConectingLabel.text = "Not Connected";
        LandingFailedIcon.gameObject.SetActive(true);
    }

}
