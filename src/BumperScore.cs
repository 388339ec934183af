/*
 * Shows a floating "+text" label over a world position on the UI camera, then each frame fades it
 * and lifts it until it has risen 0.1 units.
 */
using UnityEngine;

public class BumperScore : MonoBehaviour 
{
    public UILabel labelText;

    public float tweenTime = 1;


    Transform _transformCache;
    Vector3 _screenSpaceBase;
    Vector3 _screenSpacePos;

    bool _initialised;

	// Use this for initialization
	void Start () 
    {
        _transformCache = transform;
	}

    public void TriggerScorePopup(Transform pos, string text)
    {

        labelText.alpha = 1;
        labelText.text = "+" + text;
        NGUIMath.OverlayPosition(transform, pos.position, Camera.main, UICamera.mainCamera);
        // Setting the cache here as well means Update has a transform to move even if Start has
        // not yet run.
        _transformCache = transform;
        _screenSpaceBase = _transformCache.position;
        _screenSpaceBase.z = 0;
        _transformCache.position = _screenSpaceBase;

        _screenSpacePos = _screenSpaceBase;

        _initialised = true;
    }
	// Update is called once per frame
	void Update () 
    {
        if (_initialised)
        {
            // With tweenTime 1, alpha drops from 1 to 0 and y rises 0.1 over one second, at which
            // point the check below ends the animation.
            labelText.alpha -= Time.deltaTime / tweenTime;
            _screenSpacePos.y += 0.1f * Time.deltaTime / tweenTime;
            _transformCache.position = _screenSpacePos;
            if (_screenSpacePos.y > _screenSpaceBase.y + 0.1f)
            {
                _initialised = false;
                _screenSpacePos.x -= 62000;
                _transformCache.position = _screenSpacePos;
            }
        }
        
	}
}
