/*
 * Holds a map's spawn data and answers placement questions. It gives random coin and cargo
 * positions weighted by the floor area of each coin box, flag targets that alternate, and start
 * positions for single and multiplayer play. When a level loads, the coin weights are built and
 * the map registers itself with the matchmaker. In multiplayer, all room players are sorted by ID,
 * so every client gets the same order, and each local car takes the start slot at its own index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class MapController : MonoBehaviour
{
    public GameObject[] _startPostions;
    public GameObject[] _variedStartPositions;
    public Transform[] Flags;
    public int spawningCoins = 54, infectionModeTimeLimit = 180;
    public float CargoYPosition = 175;
    public bool UseBoxCoin = true;

    public Cube[] CoinBoxes;
    public MapSelection thisMap;

    private void InitialiseCoinSpawnRatios()
    {
        DB.Log(DB.Sonny, "Initialising coin spawn ratios");
        float totalVol = 0, cumCached = 0;
        DB.Log(DB.Sonny, "Coin box length: " + CoinBoxes.Length);
        // Each box is weighted by its ground area in x and z, and its height is ignored.
        for (int i = 0; i < CoinBoxes.Length; i++)//calculate volumes
        {
            CoinBoxes[i]._distributionRatio = (CoinBoxes[i].Max.position.x - CoinBoxes[i].Min.position.x) *
                                              (CoinBoxes[i].Max.position.z - CoinBoxes[i].Min.position.z);
            totalVol += CoinBoxes[i]._distributionRatio;
        }
        // The sort reorders CoinBoxes in place, so box indices after this no longer match the
        // inspector order.
        Array.Sort(CoinBoxes, (cube1, cube2) => cube1._distributionRatio.CompareTo(cube2._distributionRatio));
        //sort boxes by distRatio.
        for (int i = 0; i < CoinBoxes.Length; i++)
        {
            // Turns each area into a running total of area shares that ends at 1: areas 10, 30 and
            // 60 give bounds 0.1, 0.4 and 1.0.
            CoinBoxes[i]._distributionRatio = cumCached + ((1 / totalVol) * CoinBoxes[i]._distributionRatio);
            cumCached = CoinBoxes[i]._distributionRatio; //this is key to pick options later
        }
    }

    /// <summary>
    /// Relies on the cumulative bounds that InitialiseCoinSpawnRatios sets when the level loads.
    /// </summary>
    private int RandomBoxIndex()
    {
        float rand = Random.value; //random float between 0 and 1
        // The first box whose bound reaches the random value wins. With bounds 0.1, 0.4 and 1.0, a
        // draw of 0.35 picks box 1, which gives each box its area share. If no bound reaches the
        // draw, box 0 is returned.
        for (int i = 0; i < CoinBoxes.Length; i++)
            if (rand <= CoinBoxes[i]._distributionRatio)
            {
                Debug.Log("<b>BOX CHOSEN: " + i + "</b>");
                return i;
            }
        return 0;
    }
    
    public Vector3 RandomCoinPos()
    {
        Vector3 randpos = new Vector3(0,0,0);
        if (UseBoxCoin)
        {
            var box = RandomBoxIndex(); //assign which box we drop the coin in
            randpos = new Vector3(Random.Range(CoinBoxes[box].Min.position.x, CoinBoxes[box].Max.position.x),
                Random.Range(CoinBoxes[box].Min.position.y, CoinBoxes[box].Max.position.y),
                Random.Range(CoinBoxes[box].Min.position.z, CoinBoxes[box].Max.position.z));
        }
        else
        {
            // Without box coins, the first box is used as a disc: its Max local z sets the radius,
            // and its Min world x and z set the centre.
            var vec2 = Random.insideUnitCircle * CoinBoxes[0].Max.localPosition.z; //scaled random
            vec2 = new Vector2(vec2.x + CoinBoxes[0].Min.position.x, vec2.y + CoinBoxes[0].Min.position.z);
            randpos = new Vector3(vec2.x,
                Random.Range(CoinBoxes[0].Min.position.y, CoinBoxes[0].Max.position.y),
                vec2.y);

        }
        return randpos;
    }

    /// <summary>
    /// Picks a flag other than the one at CurrentArray and writes the new index back, so repeated
    /// calls never return the same flag twice in a row. With a single flag it always returns that
    /// flag.
    /// </summary>
    public Transform GetFlagPos(ref int CurrentArray)
    {
        if (Flags.Length < 2)
            return Flags[0].transform;
        var target = CurrentArray;
        while (target == CurrentArray) //pick at random until the values are different
            target = Random.Range(0, Flags.Length);
        CurrentArray = target;
        return Flags[target].transform;
    }

    public void MultiplayerSetup(bool startnew)
    {
        DB.Log(DB.Sonny, "MAP Controller Setup");
        DB.Log(DB.Adam, "Start " + startnew + (ControlScript.Instance.newVehicle == null));
        //spawn new car
        if (startnew)
        {
            Debug.Log("Start");
            ControlScript.Instance.startMultiPlayer();
            var sortedplayers = PlayersSortedByID();
            DB.Log(DB.Sonny, "Number of players: " + sortedplayers.Length);
            for (int i = 0; i < sortedplayers.Length; i++)
            {
                DB.Log(DB.Sonny, "Current Player In List: " + i);
                if (sortedplayers[i].isLocal)
                {
                    DB.Log(DB.Sonny, "This player is local!");
                    // The local player's position i in the ID order selects its start slot, so
                    // _variedStartPositions needs at least one entry per player.
                    PhotonController.Instance.SpawnCar(_variedStartPositions[i].transform);
                }
                else DB.Log(DB.Sonny, "This player is NOT local!");
            }
            // Reads newVehicle, which must be set by this point, to make its lights blink for five
            // seconds.
            ControlScript.Instance.newVehicle.GetComponent<MultiplayerVehicleData>().CallBlinkStart(5f); //make lights blink for 5 secs
        }
     
    }
    public void SinglePlayerSetup(GameObject vehicle)
    {
        vehicle.transform.position = _startPostions[0].transform.position;
        vehicle.transform.rotation = _startPostions[0].transform.rotation;
    }

    public Vector3 GetCargoDropZone()
    {
        var pos = RandomCoinPos();
        // Cargo takes its x and z from the coin placement but always drops from the fixed
        // CargoYPosition height.
        pos.y = CargoYPosition;
        return pos;
    }

    #region debug functions
    void OnLevelWasLoaded(int level)
    {
        InitialiseCoinSpawnRatios();
        
        // Inside a room the map registers through SetMap; otherwise it is only stored as gameMap.
        if (PhotonNetwork.inRoom)
        {
            RandomMatchmaker.Instance.SetMap(this);
        }
        else
        {
            RandomMatchmaker.Instance.gameMap = this;
        }

    }
    #endregion


    /// <summary>
    /// Insertion sort by descending ID. Each player goes in front of the first entry with a lower
    /// ID, and the rest shift down one place from a copy; if no entry is lower, the player goes to
    /// the end. IDs 1, 3, 2 become [1], then [3, 1], then [3, 2, 1].
    /// </summary>
    protected PhotonPlayer[] PlayersSortedByID()
    {
        PhotonPlayer[] photonList = new PhotonPlayer[PhotonNetwork.playerList.Length];
        System.Array.Copy(PhotonNetwork.playerList, photonList, PhotonNetwork.playerList.Length);
        PhotonPlayer[] sortedPhotonList = new PhotonPlayer[PhotonNetwork.playerList.Length];
        System.Array.Copy(photonList, sortedPhotonList, PhotonNetwork.playerList.Length);
        PhotonPlayer[] dummyPhotonList = new PhotonPlayer[PhotonNetwork.playerList.Length];
        int sortlistIndex = 0;
        Debug.Log("SORTING PLAYERS");
        for (int x = 0; x < photonList.Length; ++x)
        {
            if (x == 0)
            {
                sortedPhotonList[0] = photonList[0];
                Debug.Log("First run: " + sortedPhotonList[0].name);
            }
            else
            {
                for (int y = 0; y <= sortlistIndex; ++y)
                {
                    if (photonList[x].ID > sortedPhotonList[y].ID)
                    {
                        System.Array.Copy(sortedPhotonList, dummyPhotonList, PhotonNetwork.playerList.Length);
                        sortedPhotonList[y] = photonList[x];
                        for (int z = y; z <= sortlistIndex; ++z)
                        {
                            sortedPhotonList[z + 1] = dummyPhotonList[z];
                        }
                        // Pushes y past the end so the loop stops once the player has been placed.
                        y = sortlistIndex + 1; // enough shifting
                    }
                    else if (y == sortlistIndex)
                    {
                        sortedPhotonList[y + 1] = photonList[x];
                        Debug.Log(sortedPhotonList[y + 1].name + " moved to bottom");
                    }
                }
                sortlistIndex++;
            }
        }
        return sortedPhotonList;
    }
    
}
