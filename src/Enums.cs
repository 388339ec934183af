/// <summary>
/// Enumerations for lobby type, matchmaking mode, join type, game mode, map, log level, paint grade
/// and menu screen; explicit byte values keep several of their numbers fixed.
/// </summary>
public enum LobbyType : byte
{
	Default = 0,
	/// <summary>
	/// No member has value 1.
	/// </summary>
	SqlLobby = 2,
}

/// <summary>The matchmaking mode determines which room is picked for a matchmaking call, like OpJoinRandomRoom.</summary>
/// <remarks>
/// There are three modes mode possible which match a server's matchmaking modes.
/// </remarks>
public enum MatchmakingMode : byte
{
	FillRoom = 0,
	SerialMatching = 1,
	RandomMatching = 2,
}

internal enum JoinType
{
	CreateGame,
	JoinGame,
	JoinRandomGame,
	JoinOrCreateOnDemand
}

public enum ModeType : byte
{
    Random,
    CoinMode,
    FlagMode,
    InfectionMode,
    EnduranceRaceMode,
    DeathmatchMode,
    FreeRoam
}

public enum MapSelection : byte
{
    CityMap,
    FOGArena
}

public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}

[System.Serializable]
public enum PaintType
{
    basic = 0,
    silver = 1,
    /// <summary>
    /// gold is 3 rather than 2, so casting 2 to PaintType yields no named member.
    /// </summary>
    gold = 3
}

/// <summary>
/// Inserting or reordering members changes the number of every later screen, and the trailing note
/// ties those numbers to array positions.
/// </summary>
public enum MenuState
{
    Landing,
    Lobby,
    Single,
    Garage,
    Customise,
    Shop,
    Options,
    Achievement,
    FAQ,
    MultiplayerResults,
    MultiplayerIngame,
    SinglePlayerResults,
    SinglePlayerIngame
} //This is designed to be directly integrated into the array number at the moment
