/// <summary>Enumeration of values for PhotonNetwork.connectionState. This finite-state-machine has different values that are more detailed than "just" connected or not</summary>
public enum ConnectionState
{
	/// <summary>Not connected to a server. Check ConnectionStateDetailed for more info.</summary>
	Disconnected,

	/// <summary>Hosts connect via direct connection to a server (master or game). This state is active while connecting via WiFi.</summary>
	Connecting,

	/// <summary>Connected to a server (master or game). This state is new and yet unused.</summary>
	Connected,

	/// <summary>Transition from a server (master or game) to another. This state is active while disconnecting from servers. This state might get removed in later versions.</summary>
	Disconnecting,

	/// <summary>Not used but reserved.</summary>
	InitializingApplication,
}
