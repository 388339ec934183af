/*
 * Tracks a rack of child pins. It records each pin's starting local position and restores every
 * pin when enabled. After the first reported knock it waits 3.5 seconds, counts the pins that are
 * no longer upright and passes that count to SoloBowlingMode.IncrementScore.
 */
using UnityEngine;
using System.Collections.Generic;
public class BowlingPinManager : MonoBehaviour 
{

    [SerializeField]
    private BowlingPin[] _bowlingPins;
    [SerializeField]
    private Vector3[] _bowlingPinPositions;
    [SerializeField]
    private bool _knockedOver;
    static List<int> points;

	
	// Use this for initialization
	void Start ()
    {
        if (points == null) {
            points = new List<int>();
        }
        // Caches the child pins and their local positions by matching index, which ResetPins later
        // restores; each pin also gets this manager in bm.
        _bowlingPins = gameObject.GetComponentsInChildren<BowlingPin>();
        _bowlingPinPositions = new Vector3[_bowlingPins.Length];
        for(int i = 0; i < _bowlingPinPositions.Length; i++)
        {
            _bowlingPinPositions[i] = _bowlingPins[i].gameObject.transform.localPosition;
            _bowlingPins[i].bm = this;
        }
	}

    public void IsKinematic(bool kinematic)
    {
        foreach (BowlingPin bP in _bowlingPins)
        {
            bP.rigidbody.isKinematic = kinematic;
        }
    }

    void Awake()
    {
    }

    void OnEnable()
    {
        ResetPins();
        _knockedOver = false;
        IsKinematic(false);
    }

    public void PinKnockedOver()
    {
        // The flag lets only the first knock schedule a count. It stays set after CheckPoints
        // runs, so later knocks add nothing until ResetPins clears it.
        if (_knockedOver == false)
        {
            Invoke("CheckPoints", 3.5f);
            _knockedOver = true;
        }
    }

    public void CheckPoints()
    {
        int pinsDown = 0;
        foreach(BowlingPin bP in _bowlingPins)
        {
            if (bP.GetUpright == false)
            {
                pinsDown++;
            }
       }
        // Example: four pins not upright gives IncrementScore(4); with no pins down the score is
        // left alone.
        if(pinsDown > 0)
        {
            _knockedOver = true;
            SoloBowlingMode.IncrementScore(pinsDown);
        }
    }
    void ResetPins ()
    {
        if (_bowlingPinPositions.Length > 0)
        {
            for (int i = 0; i < _bowlingPinPositions.Length; i++)
            {
                // Velocities are cleared only on non-kinematic bodies; each pin is then marked
                // upright and put back at its cached position with zero world rotation.
                if (_bowlingPins[i].rigidbody.isKinematic == false)
                {
                    _bowlingPins[i].rigidbody.velocity = Vector3.zero;
                    _bowlingPins[i].rigidbody.angularVelocity = Vector3.zero;
                }
                _bowlingPins[i].GetUpright = true;
                _bowlingPins[i].gameObject.transform.localPosition = _bowlingPinPositions[i];
                _bowlingPins[i].gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            _knockedOver = false;
        }
    }
}
