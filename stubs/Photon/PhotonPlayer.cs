// Stand-in for the Photon PUN classic client (PhotonPlayer and the score extension of PunPlayerScores) over the
// in-process stand-in of the Photon game server (PhotonServer): a player of a room and its custom properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	/// The actor number in the room (-1 for the local player outside a room).
	public int ID { get; internal set; }
	public readonly bool isLocal;
	public string name;
	public Hashtable customProperties { get; internal set; }

	internal PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
		customProperties = new Hashtable();
	}

	public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

	/// Merges the string keys into customProperties (a null value removes the key) and, as PUN does, tells every
	/// script with OnPhotonPlayerPropertiesChanged(object[] { player, properties }).
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		Merge(customProperties, propertiesToSet);
		PhotonNetwork.Send("OnPhotonPlayerPropertiesChanged", this, propertiesToSet);
	}

	internal static void Merge(Hashtable target, Hashtable changes)
	{
		foreach (KeyValuePair<object, object> p in changes)
		{
			if (!(p.Key is string)) continue;
			if (p.Value == null) target.Remove(p.Key);
			else target[p.Key] = p.Value;
		}
	}

	/// The player of the current room with that actor number, or null.
	public static PhotonPlayer Find(int ID)
	{
		if (PhotonNetwork.room == null) return null;
		return PhotonNetwork.room.players.Find(p => p.ID == ID);
	}

	public override string ToString() { return string.Format("#{0:00} '{1}'", ID, name); }
}

/// PUN's score extension (PunPlayerScores): the score is the player's custom property "score".
public static class ScoreExtensions
{
	public const string PlayerScoreProp = "score";

	public static void SetScore(this PhotonPlayer player, int newScore)
	{
		Hashtable score = new Hashtable();
		score[PlayerScoreProp] = newScore;
		player.SetCustomProperties(score);
	}

	public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
	{
		player.SetScore(player.GetScore() + scoreToAddToCurrent);
	}

	public static int GetScore(this PhotonPlayer player)
	{
		object score = player.customProperties[PlayerScoreProp];
		return score is int ? (int)score : 0;
	}
}
