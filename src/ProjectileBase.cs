/*
 * Networked projectile for weapon scripts. Initialise finds the owning car and parks the body far
 * below the map. Equip holds it in front of that car, Fire launches it along the car's forward,
 * and CollisionHandler detects hits on enemy cars. Equip and Fire send RPCs so other clients'
 * copies switch state too, and only the owner counts down _lifeSpan. Initialise must run first,
 * since it assigns _rb, which the other methods use.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;

public class ProjectileBase : Photon.MonoBehaviour
{
    [SerializeField]
    public Transform transformCache;
    [SerializeField]
    private float _maxLifeSpan = 5.0F;
    [SerializeField]
    private float _lifeSpan = 5.0F;
    [SerializeField]
    private float _initVelocity = 5.0F;

    [SerializeField]
    private Transform _childTransform;

    [HideInInspector]
    public PhotonView enemyView;
    [HideInInspector]
    public Transform playerTransform;
    [HideInInspector]
    public bool equipped;
    public GameObject particleReference;
    [HideInInspector]
    public ExitGames.Client.Photon.Hashtable enemyData = new ExitGames.Client.Photon.Hashtable();

    private Vector3 _prevPos;
    private Rigidbody _rb;
    private bool _initialised;

    private RaycastHit rayHit;
    public LayerMask floorMask;

    public virtual void Initialise()
    {
        if (photonView.isMine)
        {
             playerTransform = ControlScript.Instance.newVehicle.transform;
        }
        else
        {
            // For a remote copy, the car is the EnemyCar-tagged object whose PhotonView owner has
            // this view's owner ID. If several match, the last one wins; if none match,
            // playerTransform stays unset.
            GameObject[] enemyCarDriver = GameObject.FindGameObjectsWithTag("EnemyCar");
            for (int i = 0; i < enemyCarDriver.Length; i++)
            {
                if (enemyCarDriver[i].GetPhotonView().owner.ID == photonView.owner.ID)
                {
                    playerTransform = enemyCarDriver[i].transform;
                }
            }
        }

        transformCache = transform;

        _rb = GetComponent<Rigidbody>();
        _rb.Sleep();

        // The entry is seeded here so CollisionHandler can later overwrite "viewID" by key.
        enemyData.Add("viewID", -5);

        if (!photonView.isMine)
        {
            _rb.isKinematic = false;
        }

        DestroySelf();
    }

    /// <summary>
    /// Parks the projectile 10000 units below the origin, puts the body to sleep and clears
    /// _initialised, which stops the lifetime countdown in ProjectileUpdate.
    /// </summary>
    public void DestroySelf()
    {
        transformCache.position = Vector3.down * 10000f;
        _rb.Sleep();
        _initialised = false;
    }

    public virtual void ProjectileUpdate()
    {
        if (_initialised)
        {
            if (photonView.isMine)
            {
                if (_lifeSpan > 0)
                {
                    _lifeSpan -= Time.deltaTime;
                }
                else
                {
                    DestroySelf();
                }
            }
        }

        // While equipped, the projectile is placed ahead of the car every frame: 8 units for Bus,
        // Limo and CanVan, and 6 for every other vehicle.
        if (equipped)
        {
            if (playerTransform.GetComponent<VehicleParent>().getthisVehicle == Vehicles.Bus || playerTransform.GetComponent<VehicleParent>().getthisVehicle == Vehicles.Limo || playerTransform.GetComponent<VehicleParent>().getthisVehicle == Vehicles.CanVan)
            {
                transformCache.position = playerTransform.position + playerTransform.forward * 8f;
            }
            else
            {
                transformCache.position = playerTransform.position + playerTransform.forward * 6f;
            }
        }
    }

    public virtual void Fire()
    {
        photonView.RPC("FiredByOther", PhotonTargets.Others);
        _rb.WakeUp();
        _initialised = true;
        _rb.isKinematic = false;
        // The force follows the car's forward, not the projectile's, so the shot goes wherever the
        // car faces at the moment of firing.
        _rb.AddForce(playerTransform.forward * _initVelocity);
        _lifeSpan = _maxLifeSpan;
        equipped = false;
    }

    public virtual bool CollisionHandler(Collider collision)
    {
        if (equipped)
        {
            return false;
        }

        // A hit counts only on a collider tagged PhotonCollider whose parent is tagged EnemyCar;
        // that parent's PhotonView becomes the target.
        if (!(collision.tag == "PhotonCollider") || !(collision.transform.parent.tag == "EnemyCar"))
        {
            return false;
        }

        enemyView = collision.transform.parent.GetComponent<PhotonView>();

        if (enemyView.viewID == photonView.viewID)
        {
            return false;
        }

        // Stores the hit car's view ID for ProjectileWeapon to send, then shows the effect and
        // parks the projectile. Returning true tells the caller a hit happened.
        enemyData["viewID"] = enemyView.viewID;
        Instantiate(particleReference, transform.position, Quaternion.identity);

        DestroySelf();
        return true;
    }

    public virtual void Equip()
    {
        equipped = true;
        _rb.Sleep();
        photonView.RPC("EquippedByOther", PhotonTargets.Others);
    }
    [RPC]
    public virtual void EquippedByOther()
    {
        Debug.Log("<b>Other Player Equipped Weapon</b>");
        equipped = true;
        // _rb is only set in Initialise, so an RPC that arrives earlier skips the sleep.
        if (_rb)
        {
            _rb.Sleep();
        }
    }
    [RPC]
    public virtual void FiredByOther()
    {
        _rb.WakeUp();
        equipped = false;
    }
}
