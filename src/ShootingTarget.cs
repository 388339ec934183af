/*
 * Drives one pop-up target: it stands up while the car is more than 20 units away, folds flat when
 * the car comes closer, and stays folded after a hit until Reset. The ProximityCheck coroutine
 * picks Rising or Falling every 0.1 s. Update turns that state into rotation about x and, for
 * moving targets, a sideways sway. Hits go on to ShootingRangeMode, which calls Reset on every
 * target.
 */
using UnityEngine;
using System.Collections;

public class ShootingTarget : MonoBehaviour
{
    [SerializeField]
    GameObject _hitBlast;

    [SerializeField]
    Transform _textTarget;

    bool _rising;
    bool _falling;

    float _xRot;
    Vector3 _rotation;

    Transform _transformCache;

    ShootingRangeMode _srm;

    float _oscillator;
    Vector3 _initialPos;

    [SerializeField]
    private float _movementRange;
    [SerializeField]
    private float _movementSpeed;

    bool _activated = true;

    // Use this for initialization
    void Awake()
    {
        // This runs in Awake because ShootingRangeMode calls Reset straight after instantiating,
        // and Reset needs _transformCache and _initialPos.
        _srm = GameObject.Find( "SinglePlayerManager" ).GetComponent<ShootingRangeMode>();

        _transformCache = this.transform;
        _rotation = _transformCache.rotation.eulerAngles;
        _initialPos = _transformCache.position;
        _rising = true;
        StartCoroutine( ProximityCheck() );
        Debug.Log( "<b>TARGET ROTATION: " + _rotation );
    }

    public void Reset()
    {
        bool checking = _activated;
        _activated = true;
        _hitBlast.SetActive( false );
        Rising = true;
        _oscillator = 0;
        _transformCache.position = _initialPos;
        // A hit ended the proximity check; it starts again with the target.
        if( !checking )
            StartCoroutine( ProximityCheck() );
    }

    // Update is called once per frame
    void Update()
    {
        if( _movementRange > 0 )
        {
            // The step is per frame and not scaled by time, while the phase advances by deltaTime,
            // so one sway cycle takes about 6.3 seconds.
            _transformCache.Translate( Vector3.left * _movementRange * Mathf.Sin( _oscillator ) * _movementSpeed );
            _oscillator += Time.deltaTime;
        }

        if( Rising )
        {
            // With t = deltaTime * 30, 60 fps gives t = 0.5, halving the gap each frame; below 30
            // fps, t clamps to 1 and the move is instant.
            _rotation.x = Mathf.Lerp( _rotation.x, 0, Time.deltaTime * 30 );

            if( _rotation.x >= -1 )
            {
                _rotation.x = 0;
                Rising = false;
                _activated = true;
            }
        }
        if( Falling )
        {
            _rotation.x = Mathf.Lerp( _rotation.x, -90, Time.deltaTime * 30 );

            // From 0 at 60 fps, x goes -45, -67.5, -78.75 and passes -89 on the seventh frame,
            // then snaps to -90.
            if( _rotation.x <= -89 )
            {
                _rotation.x = -90;
                Falling = false;
            }
        }

        // With t = 1, this just sets the target rotation.
        _transformCache.rotation = Quaternion.Lerp( _transformCache.rotation, Quaternion.Euler( _rotation ), 1 );
    }

    public void TargetHit( int targetValue, string message )
    {
        _activated = false;
        _hitBlast.SetActive( true );
        Falling = true;

        // Moving targets score double: a 10 point target gives 20 points and 6 seconds.
        if( _movementSpeed == 0 )
            _srm.TargetHit( targetValue, _textTarget, message );
        else
            _srm.TargetHit( targetValue * 2, _textTarget, message );
    }

    public IEnumerator ProximityCheck()
    {
        while( _activated )
        {
            yield return new WaitForSeconds( 0.1f );
            // _activated is checked again because a hit can land during the wait; in that case the
            // target folds and the loop ends.
            if( Vector3.Distance( _srm._spManager.vehicle.transform.position, _transformCache.position ) > 20 && _activated )
                Rising = true;
            else
                Falling = true;
        }
    }

    /// <summary>
    /// Setting either flag true clears the other; setting it false leaves the other as it was.
    /// </summary>
    public bool Rising
    {
        get
        {
            return _rising;
        }
        set
        {
            _rising = value;
            if( value == true )
            {
                _falling = false;
            }
        }
    }
    public bool Falling
    {
        get
        {
            return _falling;
        }
        set
        {
            _falling = value;
            if( value == true )
            {
                _rising = false;
            }
        }
    }
}
