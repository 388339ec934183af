/*
 * Runs one networked coin. A player car's front trigger scores the coin locally and hides it, and
 * the master client then destroys it and asks CoinMode to replace it with one of the same type.
 * Start finds the CoinMode, swaps in the low-quality mesh at graphics level 0 and clears
 * ScoreCashed. A coin that falls below -50 is lifted to height 150. Its first hit on anything but
 * another coin or an EscapeCollider turns its colliders into triggers and removes its rigidbody,
 * so it stays put.
 */
using UnityEngine;

public class CoinPickup : Photon.MonoBehaviour
{
    public CoinMode ModeControl;
    private RaycastHit hit;
    private Vector3 hitPoint = Vector3.zero;

    private bool collected = false;
    [SerializeField]
    private Mesh lowQualityMesh;
    [SerializeField]
    private Material lowQualityMaterial;
    [SerializeField]
    private BoxCollider boxCollider;

    public CoinType coinType;

    // Use this for initialization
    void Start()
    {
        ModeControl = FindObjectOfType<CoinMode>();

        if (ControlScript.graphicsLevel == 0)
        {
            GetComponent<MeshFilter>().mesh = lowQualityMesh;
            transform.localScale = new Vector3(4f, 0.25f, 4f);
            boxCollider.size = new Vector3(1f, 2f, 1f);
            GetComponent<SphereCollider>().radius = 0.5f;
            this.renderer.material = lowQualityMaterial;
            transform.Rotate(0, 0, 90);
        }

        if (ModeControl.ScoreCashed)
            ModeControl.ScoreCashed = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (this.transform.position.y < -50f)
        {
            transform.position = new Vector3(transform.position.x,
                150f, transform.position.z);
        }
    }

    void OnTriggerEnter(Collider trigger)
    {

        // collected stops this client from scoring the same coin twice while the destroy request
        // is pending.
        if (!this.collected)
        {
            // Only a trigger named frontcol whose grandparent is tagged PlayerCar counts, so that
            // collider must sit two levels below the car root.
            if (trigger.name == "frontcol")
            {
                if (trigger.transform.parent.transform.parent.gameObject.tag == "PlayerCar")
                {

                    ModeControl.GiveCoin(coinType, this.transform);
                    // Only the master client may call PhotonNetwork.Destroy here, so destruction
                    // is requested from it by RPC while scoring stays local.
                    photonView.RPC("DestroyCoin", PhotonTargets.MasterClient);
                    collected = true;

                    //  hide mesh
                    SetAllCollidersStatus(false);
                    this.renderer.enabled = false;
                }
            }
        }
    }

    public void SetAllCollidersStatus(bool active)
    {
        foreach (Collider col in this.GetComponents<Collider>())
        {
            col.enabled = active;
        }
    }

    void OnCollisionEnter(Collision thecollision)
    {
        if (thecollision.gameObject.tag != "Coin" &&
            thecollision.gameObject.tag != "EscapeCollider")
        {
            foreach (Collider c in this.GetComponents<Collider>())
            {
                c.isTrigger = true;
            }
            Destroy(this.rigidbody);
        }
    }

    /// <summary>
    /// Acts only on the master client. The coin's type picks the prefab name passed to ReplaceCoin.
    /// </summary>
    [RPC]
    void DestroyCoin()
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Destroy(gameObject);

            if (this.coinType == CoinType.Gold)
            {
                ModeControl.ReplaceCoin("GoldCoin");
            }

            if (this.coinType == CoinType.Silver)
            {
                ModeControl.ReplaceCoin("SilverCoin");
            }

            if (this.coinType == CoinType.Bronze)
            {
                ModeControl.ReplaceCoin("BronzeCoin");
            }
        }
    }


    public void Reset()
    {
        // Casts down up to 1000 units from a position given by GetNewCoin, then rests the coin on
        // the hit point raised by half its collider height. If nothing is hit, it tries again with
        // a new position.
        if (Physics.Raycast(ModeControl.GetNewCoin(), -Vector3.up, out hit, 1000f))
        {
            this.hitPoint = hit.point;
            this.hitPoint.y += this.collider.bounds.extents.y;
            this.transform.position = hitPoint;
            photonView.RPC("ResetCoin", PhotonTargets.All);
        }
        else
        {
            Reset();
        }
    }

    public void RevealCoin()
    {
        this.collider.enabled = true;
        this.renderer.enabled = true;
    }

    [RPC]
    public void ResetCoin()
    {
        this.collider.enabled = true;
        this.renderer.enabled = true;
        collected = false;
    }
}
