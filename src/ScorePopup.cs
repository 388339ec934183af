/*
 * Places a UI label over a world position, then fades it and lifts it each frame. Once it has
 * risen 0.1 units, it stops and is moved away along x.
 */
using UnityEngine;

public class ScorePopup : MonoBehaviour
{
    public UILabel labelText;

    public float tweenTime = 1f;

    private Transform _transformCache;

    private Vector3 _screenSpaceBase;
    private Vector3 _screenSpacePos;

    private bool _initialised = false;

	// Use this for initialization
	void Start()
    {
        _transformCache = this.transform;
        // Doubled once here, so the Inspector's 1 makes a 2 second fade.
        tweenTime *= 2f;
    }

    public void TriggerScorePopup( Transform pos, string text )
    {
        labelText.alpha = 1;
        labelText.text = text;
        NGUIMath.OverlayPosition( this.transform, pos.position, Camera.main, UICamera.mainCamera );
        // Setting the cache again here covers a call that arrives before Start.
        _transformCache = this.transform;
        _screenSpaceBase = _transformCache.position;
        _screenSpaceBase.z = 0;
        _transformCache.position = _screenSpaceBase;
        _screenSpacePos = _screenSpaceBase;
        _initialised = true;
    }
	
	// Update is called once per frame
	void Update()
    {
        if( _initialised )
        {
            labelText.alpha -= ( Time.deltaTime / tweenTime );
            // Rise and fade share one rate: after tweenTime seconds, alpha reaches 0 and y has
            // climbed 0.1, which ends the popup.
            _screenSpacePos.y += ( 0.1f * Time.deltaTime / tweenTime );
            _transformCache.position = _screenSpacePos;

            if( _screenSpacePos.y > ( _screenSpaceBase.y + 0.1f ) )
            {
                _initialised = false;
                _screenSpacePos.x -= 62000;
                _transformCache.position = _screenSpacePos;
            }
        }
	}
}
