/*
 * Flies a plane over a drop zone, and the master client spawns a bonus crate there. On the master
 * client, Start picks the zone, sets the plane 1500 units back along its heading and shares the
 * zone and heading through SetSpawnPlane. Other clients receive these through PhotonInit, which
 * sets the plane 1450 units back. Update flies the plane forward at 100 units per second and
 * destroys it past 6000 on x or z.
 */
using UnityEngine;

public class CargoPlane : MonoBehaviour
{
    /// <summary>
    /// Vector3.zero means no zone has been set yet, and in that state Update destroys the plane. A
    /// non-master client therefore needs PhotonInit to run before its first Update.
    /// </summary>
    private Vector3 DropZone = new Vector3(0, 0, 0);
    private float FlightY;
    public GameObject Crate;
    private bool CrateDropped;

    private Vector3 defaultVector = new Vector3(0, 0, 0);


    // Use this for initialization
    void Start()
    {
        MainUIControler.Instance.SendUIMessage("Bonus Drop Incoming", 5f);
        if (PhotonNetwork.isMasterClient)
        {
			DropZone = RandomMatchmaker.Instance.gameMap.GetCargoDropZone();
            transform.position = DropZone;
            transform.rotation = Quaternion.AngleAxis(FlightY, Vector3.up);
            transform.Translate(-Vector3.forward * 1500);
			RandomMatchmaker.Instance.SetSpawnPlane(DropZone, FlightY);
        }
    }

    public void PhotonInit(Vector3 newDropZone, float newFlightY)
    {
        DropZone = newDropZone;
        FlightY = newFlightY;        
        transform.position = DropZone;
        transform.rotation = Quaternion.AngleAxis(FlightY, Vector3.up);
        transform.Translate(-Vector3.forward * 1450);
    }

    // Update is called once per frame
    void Update()
    {
        if (DropZone != defaultVector)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * 100);
            if (PhotonNetwork.isMasterClient)
            {
                if (Vector3.Distance(this.transform.position, this.DropZone) < 25 && !CrateDropped)
                {
                    CrateDropped = true;
                    // The crate appears 30 units below the zone. Moving DropZone also keeps the
                    // 25-unit check from matching again.
                    DropZone = new Vector3(DropZone.x, DropZone.y - 30, DropZone.z);
					RandomMatchmaker.Instance.SpawnBonusCrate(DropZone, transform.rotation);
                    Debug.Log("Drop Crate");
                }
            }
            if (transform.position.z > 6000 || transform.position.z < -6000 || transform.position.x > 6000 || transform.position.x < -6000)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }
}
