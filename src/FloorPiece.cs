/*
 * A floor segment handed out by Pooling. On the first trigger exit after being enabled, a gate
 * piece publishes its GateID through a static field, raises the "removeMe" event and then shows
 * its door.
 */
using UnityEngine;

public class FloorPiece : MonoBehaviour 
{
    [SerializeField]
    private Transform _connectionPosition;
	[SerializeField]
	private Transform _connectionEndPosition;
    public Pooling myParentPool;
    public static int gateToRemove = 0;
    public Transform GetConnectionPosition
    {
        get { return _connectionPosition; }
        private set { _connectionPosition = value; }
    }
	public bool reacted;
	public int GateID;
	public bool amGate;
	[SerializeField]
	GameObject door;
    [SerializeField]
    GameObject _railings;

    public void SetRailings(bool show)
    {
        if (_railings)
        {
            _railings.SetActive(show);
        }
    }

    /// <summary>
    /// Re-enabling a pooled piece hides the door and clears reacted so the gate can fire again.
    /// </summary>
    void OnEnable()
    {
        if(door)door.SetActive(false);
        reacted = false;
    }
    public void SetPosition(Vector3 position)
    {
        transform.localPosition = position;

        if (_connectionEndPosition)
        {
			reacted = false;
        }
    }
	
	void OnTriggerExit(Collider other){
		if(reacted || !amGate)return;
		reacted = true;
		// gateToRemove must be set before the event fires, because the event itself carries no
		// arguments.
		gateToRemove = GateID;

		Eventmanager.TriggerEvent ("removeMe");
		if(door)door.SetActive(true);
	}
}
