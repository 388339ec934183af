/*
 * Tracks a player's progress around a circuit of numbered checkpoints in race and endurance modes.
 * MultiplayerSetup resets the counters, places or spawns the local car and points TargetArrow at
 * checkpoint 0. Each RaceCheckPoint then calls CrossedCheckPoint, which accepts checkpoints only
 * in order and counts laps. It also updates the visible checkpoint and the arrow, and reports
 * score or a finish through PhotonNetwork and RandomMatchmaker.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class RaceController : MapController
{
    public int _currentCheckPoint;
    public int _lap;
    public int _maxLaps = 2;
    /// <summary>
    /// Highest checkpoint ID. CheckPoints is indexed by ID, so it needs at least _maxCheckpoint + 1
    /// entries.
    /// </summary>
    public int _maxCheckpoint = 3;
	public int _nextCheckpoint;

    public float _enduranceTimeLimit = 60.0f;

    public GameObject CheckPointParent;

    public RaceCheckPoint[] CheckPoints;

    private racetype _currentType = racetype.Race;
    public void MultiplayerSetup(racetype SetupType, bool joined)
    {

        DB.Log(DB.Sonny, "Race Controller Setup");
        _currentCheckPoint = 0;

        _lap = 0;

        _currentType = SetupType;

        CheckPointParent.SetActive(true);


        //find local client spawn position
        if (joined)
        {
            // A joining player keeps the car where it is, or gets one spawned at the last start
            // position; either way only its motion is stopped.
            GameObject car = ControlScript.Instance.newVehicle;

            if (car == null)
            {
                Debug.Log("No Car Maiking one");
                car = PhotonController.Instance.SpawnCar(_startPostions[_startPostions.Length - 1].transform);

            }

            car.rigidbody.velocity = Vector3.zero;
            car.rigidbody.angularVelocity = Vector3.zero;
        }
        else
        {
            GameObject car = ControlScript.Instance.newVehicle;

            if (car == null)
            {
                Debug.Log("No Car making one");
                car = PhotonController.Instance.SpawnCar(_startPostions[0].transform);

            }
            // Otherwise the local player's index among players sorted by ID picks the start
            // position, so the second player gets _startPostions[1].
            PhotonPlayer[] allPlayer = PlayersSortedByID();



            for (int i = 0; i < allPlayer.Length; i++)
            {
                if (allPlayer[i].isLocal)
                {
                    car.transform.position = _startPostions[i].transform.position;
                    car.transform.rotation = _startPostions[i].transform.rotation;
                    car.rigidbody.velocity = Vector3.zero;
                    car.rigidbody.angularVelocity = Vector3.zero;

                    switch (_currentType)
                    {
                        case racetype.Endurance:

                            break;
                        case racetype.Race:
                            Debug.Log("CONSTRAINIGN");
                            // XOR removes FreezePositionY from FreezeAll, so in Race mode the car
                            // can only move vertically.
                            car.rigidbody.constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionY;
                            break;
                        default:
                            break;
                    }

                    break;
                }
            }


        }


        CheckPoints[0].renderer.enabled = true;
        TargetArrow.Instance.ChangeTarget(CheckPoints[0].gameObject, new Color());
    }

    public void CrossedCheckPoint(int id)
    {

        // A checkpoint is accepted only if it comes right after the current one. With
        // _maxCheckpoint 3, crossing 1, 2 and 3 in turn moves the target to 2, then 3, then 0.
        if (_currentCheckPoint == id - 1)
        {
            Debug.Log("CrossedCheckpoint");
			
			_currentCheckPoint = id;

			CheckPoints[_currentCheckPoint].renderer.enabled = false;

            if(_currentCheckPoint == _maxCheckpoint)
            {
				_nextCheckpoint = 0;
            }
            else
            {
                _nextCheckpoint = id + 1;
            }


            switch (_currentType)
            {
                case racetype.Endurance:
                    // In Endurance, each accepted checkpoint adds to _lap and sets it as the
                    // score, and crossing 0 adds one more. With _maxCheckpoint 3, one full circuit
                    // raises it by 4.
                    _lap++;
                    PhotonNetwork.player.SetScore(_lap);
                    break;
                case racetype.Race:

                    break;
                default:
                    break;
            }


        }
        else if (id == 0 && _maxCheckpoint == _currentCheckPoint)
        {
		
			
			// Crossing 0 right after the last checkpoint completes a lap. In Race, reaching
			// _maxLaps (2 by default) reports that the player finished.
			_lap++;
            
            _currentCheckPoint = 0;

            switch (_currentType)
            {
                case racetype.Endurance:
                    PhotonNetwork.player.SetScore(_lap);
                    break;
                case racetype.Race:
                    if (_lap >= _maxLaps)
                    {
                        RandomMatchmaker.Instance.raceMode.PlayerFinished();
                    }
                    break;
                default:
                    break;
            }

			CheckPoints[0].renderer.enabled = false;

            _nextCheckpoint = 1;
         

            Debug.Log("Lap compleate");
        }
        else
        {
            // Checkpoint 0 before any lap counts as crossing the start line: it targets checkpoint
            // 1 without changing _currentCheckPoint. Any other out-of-order crossing leaves the
            // target unchanged.
            if (_lap == 0 && id == 0)
            {
				_nextCheckpoint = 1;

                CheckPoints[0].renderer.enabled = false;
                Debug.Log("CrossedStart");
            }
            else
            {
                Debug.Log("InvalidCheckpont " );
            }
        }
		// Runs after every crossing, valid or not, so the arrow and the visible marker always
		// match _nextCheckpoint.
		TargetArrow.Instance.ChangeTarget (CheckPoints [_nextCheckpoint].gameObject, new Color ());
		CheckPoints[_nextCheckpoint].renderer.enabled = true;



        switch (_currentType)
        {
            case racetype.Endurance:
                // Reaching 20 on _lap in Endurance sets the GoLaps achievement flag.
                if (_lap >= 20)
                {
                    AchievementTriggerManager.Instance.GoLaps = true;
                }
                break;
            default:
                break;
        }


        // Every crossing clears ScoreCashed.
        RandomMatchmaker.Instance.gameMode.ScoreCashed = false;



    }


    /// <summary>
    /// Hides all checkpoints by turning off their parent; MultiplayerSetup turns it back on.
    /// </summary>
    public void ResetRace()
    {
        _currentCheckPoint = 0;
        _lap = 0;
        CheckPointParent.SetActive(false);
    }

    void Update()
    {

    }
}
