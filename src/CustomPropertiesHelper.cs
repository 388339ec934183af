/*
 * Persistent singleton that mirrors the local player's state, level, paint, car and zombie ID into
 * a Photon custom-properties Hashtable. Each property setter stores the backing field, writes the
 * matching key and pushes the whole table when connected. GenerateHashtable first fills default
 * keys, then loads real values from SaveGameHandler through those setters.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class CustomPropertiesHelper : MonoBehaviour {


	public static CustomPropertiesHelper instance;

	[SerializeField]
	PlayerState _state = PlayerState.None;
	 
	[SerializeField]
	int _playerLevel;
	 
	[SerializeField]
	string _pattern;
	 
	[SerializeField]
	Vector3 _colour;
	 
	[SerializeField]
	PaintType _paintType;
	 
	[SerializeField]
	int _currentCar;

	[SerializeField]
	int nextZombieID;

	/// <summary>
	/// Shared table of every key; each push sends all of it, not only the changed key.
	/// </summary>
	Hashtable playerProperties = new Hashtable();

	public int playerLevel{
		get{return _playerLevel;}
		set{
			this._playerLevel = value;
			// Key names must match their readers; BaseMode reads "playerLevel" for its score
			// lists.
			playerProperties["playerLevel"] = value;
			SaveToHashtable();
		}
	}

	public string pattern{
		get{return _pattern;}
		set{
			this._pattern = value;
			playerProperties["pattern"] = value;
			SaveToHashtable();
		}
	}

	public Vector3 colour{
		get{return _colour;}
		set{
			this._colour = value;
			playerProperties["colour"] = value;
			SaveToHashtable();
		}
	}

	public PaintType paintType{
		get{return _paintType;}
		set{
			this._paintType = value;
			playerProperties["paintType"] = value;
			SaveToHashtable();
		}
	}

	public int currentCar{
		get{return _currentCar;}
		set{
			this._currentCar = value;
			playerProperties["currentCar"] = value;
			SaveToHashtable();
		}
	}
	 
	public PlayerState state{
		get{return _state;}
		set{
			this._state = value;
			playerProperties["state"] = value;
			Debug.Log("[CustomProperties] Changing player state to: " + this._state.ToString());
			SaveToHashtable();
		}
	}

	public int NextZombieID{
		get{return nextZombieID;}
		set{
			this.nextZombieID = value;
			playerProperties["zombieID"] = value;
			Debug.Log("[CustomProperties] Changing ZombieID to: " + nextZombieID);
			SaveToHashtable();
		}
	}

	/// <summary>
	/// The first instance is kept across scene loads; any later copy destroys its own GameObject.
	/// </summary>
	void Awake(){
		if(!instance){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void GenerateHashtable(){
		// Clear comes first because Add throws on a key that already exists.
		playerProperties.Clear();
		playerProperties.Add("state", (byte)PlayerState.None);
		playerProperties.Add("pattern", "White");
		playerProperties.Add("playerLevel", 0);
		playerProperties.Add("colour", Vector3.zero);
		playerProperties.Add("paintType", (byte)PaintType.basic);
		playerProperties.Add("currentCar", 0);
		playerProperties.Add("zombieID", 0);


		// Each setter call below pushes the table again, so this method sends several updates when
		// connected.
		state = PlayerState.None;
		pattern = SaveGameHandler.instance.GetCar().CurrentColour;
		playerLevel = SaveGameHandler.instance.GetPlayerLevel();
		paintType = SaveGameHandler.instance.GetCar().PaintType;
		currentCar = SaveGameHandler.instance.GetEquippedVehicle();
		colour = new Vector3(
				SaveGameHandler.instance.GetCar().customColour.r, 
				SaveGameHandler.instance.GetCar().customColour.g, 
				SaveGameHandler.instance.GetCar().customColour.b);

		SaveToHashtable();
	}

	/// <summary>
	/// Changes only the local table. The change reaches Photon on the next SaveToHashtable.
	/// </summary>
	public void ResetTempValues(){
		playerProperties["state"] = (byte)PlayerState.None;
	}

	/// <summary>
	/// Does nothing while disconnected; the table keeps its values for the next push.
	/// </summary>
	public void SaveToHashtable(){
		if(PhotonNetwork.connected){
			PhotonNetwork.player.SetCustomProperties(playerProperties);
		}
	}
}
