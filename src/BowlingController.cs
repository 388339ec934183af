/*
 * Builds an endless bowling track from pooled prefabs, laying each piece at the previous piece's
 * connection point and rotation so the pieces chain end to end. The track is made in gate
 * sections: GeneratePath places a run of straights and corners, then a gateway piece, and tags
 * every piece with the current gate number. When the "removeMe" event fires, RemovePiece returns
 * pieces of passed gates to their pools and GeneratePath adds one new section, so the length ahead
 * stays roughly constant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BowlingController : MonoBehaviour
{
	private List<Pooling> _straightPools;
	private List<Pooling> _cornerPools;
	private Pooling _gatewayPool;
	private Pooling _StartPool;
	
	[SerializeField]
	private GameObject[] _straightsTemplates;
	[SerializeField]
	private GameObject[] _cornerTemplates;
	[SerializeField]
	private GameObject _gatewayTemplate;
	[SerializeField]
	private GameObject _startTemplate;
	[SerializeField]
	private List<GameObject> _activeObjects;
	
	[SerializeField]
	private int MaxPieces = 16;
	[SerializeField]
	private int minStraightCount = 5;
	
	[SerializeField]
	private int currentGateID; // Need this for gates.
	[SerializeField]
	private Vector3 _previousConnectionPoint; // connection point to previous object
	private Quaternion _previousRotationPoint;
	
	private int straightCount;
	
	private UnityEngine.Events.UnityAction listener;
	private System.Random rand = new System.Random();
	
	/// <summary>
	/// Only ever lowered, by CreatePiece, to the smallest connection height so far; ResetMode
	/// leaves it as it is.
	/// </summary>
	public float lowestPiece;
	
	private void Start()
	{	
		_straightPools = new List<Pooling>();
		_cornerPools = new List<Pooling>();
		
		_activeObjects = new List<GameObject>();
		
		if(_straightsTemplates.Length <= 0 || _cornerTemplates.Length <= 0)
			Debug.LogError("Prefabs for your rooms have not been setup. Get your arse into gear");
		
		Pooling tempPool;
		
		foreach(GameObject templ in _straightsTemplates) // setup pools for straight pieces
		{
			tempPool = new Pooling();
			CreatePool(templ.name, templ, ref tempPool, 10);
			_straightPools.Add(tempPool);
		}
		foreach(GameObject templ in _cornerTemplates) // setup pools for corner pieces
		{
			tempPool = new Pooling();
			CreatePool(templ.name, templ,ref tempPool, 5);
			_cornerPools.Add(tempPool);
		}
		
		_gatewayPool = new Pooling();
		CreatePool(_gatewayTemplate.name, _gatewayTemplate, ref _gatewayPool, 2);
		
		_StartPool = new Pooling();
		CreatePool(_startTemplate.name, _startTemplate, ref _StartPool, 1);
		
		// Kept in a field so that OnDestroy unsubscribes the same delegate instance.
		listener = RemovePiece;
		Eventmanager.StartListening("removeMe",listener);
		
		// Setup starting values
		_previousConnectionPoint = Vector3.zero;
		rand = new System.Random();
		
		// Two sections are built up front; each later call adds one.
		StartCoroutine("GeneratePath",2); // create the starting path.
	}
	
	/// <summary>
	/// Returns every active piece to the pool it came from, then clears the gate count and the
	/// anchor so GeneratePath starts again with a start piece at the origin.
	/// </summary>
	public void ResetMode()
	{
		for(int i = 0; i< _activeObjects.Count; i++)
		{
			Pooling p = _activeObjects[i].GetComponent<FloorPiece>().myParentPool;
			p.DeactiveObject(_activeObjects[i]);
		}
		_activeObjects.Clear();
		currentGateID = 0;
		_previousConnectionPoint = Vector3.zero;
		_previousRotationPoint = Quaternion.identity;
		rand = new System.Random();
		
		StartCoroutine("GeneratePath",2); // create the starting path.
	}
	
	private void OnDestroy()
	{
		Eventmanager.StopListening("removeMe",listener);
	}
	
	/// <summary>
	/// Gate pieces at or below FloorPiece.gateToRemove are spared once: their GateID moves up by
	/// one and they become ordinary pieces, so a later call with a high enough gateToRemove returns
	/// them to the pool.
	/// </summary>
	private void RemovePiece()
	{
		FloorPiece tempF;
		for(int i=0; i<_activeObjects.Count; i++)
		{
			tempF = _activeObjects[i].GetComponent<FloorPiece>();
			if(tempF.GateID <= FloorPiece.gateToRemove)
			{
				if(tempF.amGate)
				{
					tempF.GateID++;
					tempF.amGate = false;
				}
				else
				{
					Pooling p = tempF.myParentPool;
					p.DeactiveObject(_activeObjects[i]);
					_activeObjects.RemoveAt(i--);
				}
			}
		}
		StartCoroutine("GeneratePath",1);
	}
	
	private void CreatePool(string name, GameObject template,ref Pooling pool, int toPreload=5)
	{
		GameObject go = Instantiate(new GameObject(name)) as GameObject;
		go.transform.parent = this.transform; // Make this the parent
		go.AddComponent<Pooling>();
		pool = go.GetComponent<Pooling>();
		pool.SetupPool(toPreload, template,true);
	}
	
	
	private int ran;
	private IEnumerator GeneratePath(int toDo)
	{
		if(currentGateID == 0)
		{
			CreatePiece(_StartPool.GetObject(),false);
			straightCount = 0;
		}
		// With the default of 16 this is 8, and the inner loop's <= makes 9 pieces per section
		// before the gateway.
		int amountToDo = (MaxPieces/2);// getting just the amount of stuff wanted.
		
		for(int g = 0; g < toDo;g++)
		{
			for(int i = 0; i <= amountToDo;i++)
			{
				// Because ran is zeroed here, the choice rests on straightCount alone: with
				// minStraightCount 5 it lays five straights, then one corner, and repeats. The
				// count carries over between sections and calls.
				ran = 0;
				if(ran > 4 || straightCount < minStraightCount)
				{
					straightCount +=1; // increment straight count
					ran = rand.Next(0,_straightPools.Count);
					CreatePiece(_straightPools[ran].GetObject(),false);
				}
				else
				{
					straightCount = 0;
					ran = rand.Next(0,_cornerPools.Count);
					CreatePiece(_cornerPools[ran].GetObject(),false);
				}
				// Spreads placement over frames, one piece every 0.1 seconds.
				yield return new WaitForSeconds(.1f);
			}
			CreatePiece(_gatewayPool.GetObject(),true);
			currentGateID ++;
		}
		
		
	}
	
	
	private void CreatePiece(GameObject go, bool amGate)
	{

		FloorPiece fp = go.GetComponent<FloorPiece>();
		
		fp.amGate = amGate;
		fp.GateID = currentGateID;
		fp.SetPosition(_previousConnectionPoint);
		go.transform.rotation = _previousRotationPoint;
		
		// Sections with a gate number up to 5 get railings; later ones do not.
		if(currentGateID <= 5)
			fp.SetRailings(true);
		else
			fp.SetRailings(false);
		
		_previousConnectionPoint = fp.GetConnectionPosition.position;
		_previousRotationPoint = fp.GetConnectionPosition.rotation;
		
		if(_previousConnectionPoint.y < lowestPiece)
			lowestPiece = _previousConnectionPoint.y;
		
		_activeObjects.Add(go);
	}
	
	
}
