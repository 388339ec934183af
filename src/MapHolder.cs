/*
 * Chooses map scenes and loads them through Photon. Every selection path, debug or random,
 * currently resolves to CityMap, scene index 2.
 */
using UnityEngine;
using System.Collections;

using System;

public class MapHolder : MonoBehaviour {

	public bool debug;
	public MapSelection DebugMap;
	
	AsyncOperation async;

	int randmo = -1;
	
	public void SwichMap()
	{
		SwichMap(GetRandomMap());
	}

	public void SwichMap(MapSelection NewMap)
	{
		int newMap = GetMapID(NewMap) ;

		// All networked objects are cleared before loading. automaticallySyncScene makes other
		// clients follow the master's LoadLevel.
		PhotonNetwork.DestroyAll();
		PhotonNetwork.automaticallySyncScene = true;
		PhotonNetwork.LoadLevel(newMap);
		
		AchievementTriggerManager.Instance.CurrentMap = NewMap;
	}

	public static int GetMapID(MapSelection NewMap)
	{
		int newMap = 1;
		
		switch(NewMap)
		{
		default:
			// An unknown map logs an error and still falls back to scene 2.
			Debug.LogError("Asked for nonexsistant sceen");
			newMap = 2;
			break;
		case MapSelection.CityMap:
			newMap = 2;
			break;
		}
		
		return newMap;
	}
	
	public static int GetRandom()
	{
		// Integer Random.Range excludes its maximum, so rand is always 1 and the method returns 2.
		int rand = UnityEngine.Random.Range(1, 2);
		
		switch(rand)
		{
		default:
			Debug.LogError("Asked for nonexsistant sceen");
			rand = 2;
			break;
		case 0:
			rand = 2;
			break;
		case 1:
			rand = 2;
			break;
		}
		
		return rand;
	}
	
	public void ClearMap()
	{
	}
	
	
	public IEnumerator LoadLevel (int mapnumber)
	{
		async = Application.LoadLevelAdditiveAsync(mapnumber);
		yield return async;
		Debug.Log ("Loading complete");
		
	}
	
	public bool isLevelLoading()
	{
		// True only while an additive load started by LoadLevel is still running.
		if(async == null)
			return false;
		
		if(async.isDone)
			return false;
		
		return true;
	}
	
	public MapSelection GetRandomMap()
	{
		if(debug)
			return DebugMap;
		
		
		if(randmo >= 0)
		{
			randmo = randmo +1;
		}
		else
		{
			// The first call picks 1 to 6. Each later call adds 1 to the stored value, and the
			// default case resets it to 0, so every call returns CityMap.
			randmo = UnityEngine.Random.Range(1,7);
		}
		
		switch(randmo)
		{
		case 0:
			return MapSelection.CityMap;
		default:
			randmo = 0;
			return MapSelection.CityMap;
		}
	}
}
