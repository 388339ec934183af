/*
 * Drives ProjectileBase through Unity callbacks and carries hit reports over the network. The
 * owner's trigger sends PlayerHit to the other clients. The client whose car was hit spins that
 * car and sends AddScore back, and the owner then adds one point. ScoreCashed is cleared shortly
 * afterwards on the clients that handle the hit and the score.
 */
using UnityEngine;
using System.Collections;
using AdmobAds;

public class ProjectileWeapon : ProjectileBase
{
    public PhotonView tempPlayer;

    private void Start()
    {
        Initialise();
    }

    private void Update()
    {
        ProjectileUpdate();
    }

    public void DestroySelf()
    {
       base.DestroySelf();
    }

    public override void Fire()
    {
        base.Fire();
    }

    void OnTriggerEnter(Collider collision)
    {
        // Only the projectile's owner detects hits.
        if (!photonView.isMine)
        {   
            return;
        }
        if (CollisionHandler(collision))
        {
            Debug.Log("<b><color=magenta>ENEMY HIT</color></b>");
            photonView.RPC("PlayerHit", PhotonTargets.Others, enemyData);

        }
    }
    [RPC]
    public void PlayerHit(ExitGames.Client.Photon.Hashtable hitData)
    {
        if (photonView.isMine)
        {
            return;
        }

        Debug.Log("<b><color=magenta>PLAYER HIT IS BEING TRIGGERED</color></b>");

        // Only the client that owns the hit view acts, and only while this copy of the projectile
        // lies within 25 units of that car.
        tempPlayer = PhotonView.Find((int)hitData["viewID"]);

        if (tempPlayer.isMine)
        {
            if (Vector3.Distance(transformCache.position, tempPlayer.transform.position) < 25f)
            {
                Instantiate(particleReference, tempPlayer.transform.position, Quaternion.identity);

                Debug.Log("<b>Registered hit!</b>");
                ControlScript.Instance.newVehicle.GetComponent<SpinScript>().StartSpin();
                photonView.RPC("AddScore", PhotonTargets.Others);
                Invoke("SetCashed", 0.3f);
            }
        }
    }

    void FixedUpdate()
    {

        // Adds a constant downward force of 0.5 on every physics step.
        rigidbody.AddForce(Vector3.down * 0.5f, ForceMode.Force);
    }

    [RPC]
    public void AddScore()
    {
        if (photonView.isMine)
        {
            PhotonNetwork.player.AddScore(1);
            MainUIControler.Instance.playScorePopUp(MainUIControler.Instance.transform, 1);
        }
        Invoke("SetCashed", 0.1f);
    }
    void SetCashed()
    {
        RandomMatchmaker.Instance.gameMode.ScoreCashed = false;
    }
}
