/*
 * Sits on a car in infection mode and keeps the car's ZombieEffect child in step with its owner's
 * "state" property. ModeSetup retries every half second until it finds an InfectionMode on the
 * ModeManagers object, then sets the effect for remote cars, and property-change callbacks keep it
 * current. A tag travels as RPCs: SendZombieHitTest calls ReceiveZombieHitTest on the other
 * clients, which may turn the local player into a zombie and reply with GiveZombieScores to credit
 * the tagger.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;

public class VehicleInfectionScript : Photon.MonoBehaviour, IVehicleModeInfo
{
    private GameObject _zombieField;

    public InfectionMode gameMode;

    public void ModeSetup()
    {
        Debug.Log("<b>Looping through mode setup</b>");
        // The effect child is looked up again on each retry, before the mode search.
        _zombieField = transform.Find("ZombieEffect").gameObject;
        GameObject modeManagers = GameObject.Find("ModeManagers");
        // A missing ModeManagers object counts the same as a missing InfectionMode and leads to
        // another retry.
        gameMode = modeManagers ? modeManagers.GetComponent<InfectionMode>() : null;

        //Loop till found
        if (gameMode == null)
        {
            Invoke("ModeSetup", 0.5f);
            return;
        }


        // For the local player's own car, setup stops once the mode is found, so its effect is not
        // set here.
        if (photonView.isMine)
        {
            return;
        }

        //Check if player is a zombie
        if (((PlayerState)(int)photonView.owner.customProperties["state"]).ToString().Contains("Zombie"))
        {
            SetAsZombie(true);
        }
        else
        {
            SetAsZombie(false);
        }
    }

    public void ResetMode()
    {
        ModeSetup();
    }

    public void BeginMode()
    {
    }

    public void UpdateMode()
    {
    }

    public void EndMode()
    {
    }

    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        PhotonPlayer updatedPlayer = playerAndUpdatedProps[0] as PhotonPlayer;

        // The callback fires for every player's change, but only this car's owner matters.
        if (updatedPlayer.ID != photonView.ownerId)
        {
            return;
        }

        ExitGames.Client.Photon.Hashtable props = playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;

        if (props.ContainsKey("state"))
        {
            // The role is read from the player's full custom properties rather than from the
            // changed-properties hashtable.
            if (((PlayerState)(int)updatedPlayer.customProperties["state"]).ToString().Contains("Zombie"))
            {
                SetAsZombie(true);
            }
            else
            {
                SetAsZombie(false);
            }
        }
    }

    private void SetAsZombie(bool zombieModeActive)
    {
        if (_zombieField) _zombieField.SetActive(zombieModeActive);
    }

    public void SendZombieHitTest(Hashtable hitData)
    {
        photonView.RPC("ReceiveZombieHitTest", PhotonTargets.Others, hitData);
    }

    [RPC]
    public void ReceiveZombieHitTest(Hashtable hitData)
    {
        DB.Log(DB.Sonny, "GAMEOBJECT: " + this.gameObject.name);
        DB.Log(DB.Sonny, "IS GAME MODE HERE?: " + (gameMode == null));
        DB.Log(DB.Sonny, "IS GAME MODE ACTIVE?: " + gameMode.ModeActive);

        if(!gameMode.ModeActive)
            return;

        PhotonView enemyView = PhotonView.Find((int)hitData["playerHit"]);

        // Only the client that owns the hit view goes on; other clients return, and an unknown
        // view ID logs an error and stops.
        if (enemyView && !enemyView.isMine)
        {
            return;
        }

        Debug.Log("player hit ID: " + (int)hitData["playerHit"]);
        if(!enemyView)
        {
            Debug.LogError("No photon view found");
            return;
        }
        // Both reported positions must be within 20 units of what this client sees. The survivor
        // position is checked against the hit view's PhotonCollider child and the zombie position
        // against this car, so 15 and 8 units pass while 25 fails.
        if (Vector3.Distance(enemyView.transform.Find("PhotonCollider").position, (Vector3)hitData["survivorPosition"]) < 20 &&
            Vector3.Distance(gameObject.transform.position, (Vector3)hitData["zombiePosition"]) < 20)
        {
            // The hit player turns into a Zombie and sends the owner ID of this car, the tagging
            // zombie, to the other clients.
            CustomPropertiesHelper.instance.state = PlayerState.Zombie;
            gameMode.taggedZombie = true;
            Debug.Log("<b>OWNER ID: " + this.photonView.ownerId + "</b>");
            photonView.RPC("GiveZombieScores", PhotonTargets.Others, photonView.ownerId);
        }
    }

    [RPC]
    public void GiveZombieScores(int playerID)
    {
        // Only the client whose ID matches credits itself: one point, the local tag count, the
        // saved "InfectionZombieTags" total and the achievement counter.
        if (playerID == PhotonNetwork.player.ID)
        {
            PhotonNetwork.player.AddScore(1);
            gameMode.playersTaggedByUs++;
            SaveGameHandler.instance.IncrementScore("InfectionZombieTags", 1, true, true);
            AchievementTriggerManager.Instance.ZombieTags++;
        }
    }
}
