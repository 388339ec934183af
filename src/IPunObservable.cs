/// <summary>Defines methods for objects like PhotonView, to make it easier to implement custom network serialization.</summary>
public interface IPunObservable
{
	/// <summary>Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.</summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
