/*
 * One entry in the server list, set up as an existing room, a host button, a back button or a
 * not-connected notice. Each setup stores its kind in Type. Clicked dispatches on Type to join the
 * stored room name, start a new game, refresh the server connection or return to the lobby.
 */
using UnityEngine;

public class ServerButtonScript : MonoBehaviour {

    [SerializeField]
    private UILabel NameLable;
    [SerializeField]
    private UILabel RoomLimit;
    [SerializeField]
    private UILabel GameMode;
    [SerializeField]
    private UIDragScrollView Drag;

    string ServerName;
    RoomInfo info;
    ServerButon Type;

    public void ButtonSetUp(RoomInfo thisRoom,UIScrollView view)
    {
        NameLable.text=thisRoom.name;
        ServerName =thisRoom.name;
        info=thisRoom;
        RoomLimit.text=thisRoom.playerCount+" / "+thisRoom.maxPlayers;
        Type = ServerButon.Room;
        // The room's mode property is unboxed as int and narrowed to byte before the cast to
        // ModeType. Its enum name then goes through SplitAtCaptial for the label.
        ModeType type = (ModeType)((byte)(int)thisRoom.customProperties["mode"]);
        GameMode.text = CustomPatternUI.SplitAtCaptial(type.ToString());
        // Assigning the list's scroll view lets drags that start on this button scroll the list.
        Drag.scrollView = view;
    }

    public void Host()
    {
        Type = ServerButon.Host;
        GameMode.text=string.Empty;
        RoomLimit.text=string.Empty;
        NameLable.text = "Host New Game";
    }

    public void Back()
    {
        Type=ServerButon.Back;
        GameMode.text = string.Empty;
        RoomLimit.text = string.Empty;
        NameLable.text = "...[Back]";
    }

    public void Disconected()
    {
        Type = ServerButon.NotConected;
        GameMode.text = string.Empty;
        RoomLimit.text = string.Empty;
        NameLable.text = "NOT CONNECTED";
    }

    public void Clicked()
    {
        switch (Type)
        {
            case ServerButon.Room:
                goToRoom();
                break;
            case ServerButon.Host:
                HostGame();
                break;
            case ServerButon.NotConected:
                PhotonConnection.Instance.RefreshServer();
                break;
            case ServerButon.Back:
                MainUIControler.Instance.GoToLobby();
                break;
        }
    }


    void goToRoom()
    {
        RandomMatchmaker.Instance.JoinExisting(ServerName);
    }

    void HostGame()
    {
        RandomMatchmaker.Instance.NewGame();
    }



}
