/// <summary>Options for optional "Custom Authentication" services used with Photon. Used by OpAuthenticate after connecting to Photon.</summary>
public enum CustomAuthenticationType : byte
{
	/// <summary>Use a custom authentification service. Currently the only implemented option.</summary>
	Custom = 0,
	/// <summary>Authenticates users by their Steam Account. Set auth values accordingly!</summary>
	Steam = 1,
	/// <summary>
	/// Byte values select the authentication provider sent with Photon's authenticate operation:
	/// Custom 0, Steam 1, Facebook 2, and None at 255, the largest byte, leaving room for new
	/// providers below it.
	/// </summary>
	Facebook = 2,
	/// <summary>Disables custom authentification. Same as not providing any AuthenticationValues for connect (more precisely for OpAuthenticate).</summary>
	None = byte.MaxValue
}
