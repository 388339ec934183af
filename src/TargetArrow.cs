/*
 * A singleton 3D arrow that points at a target object, using the camera's up as its up vector, and
 * hides itself whenever it has no target. Its colour moves between targetColor and baseColor as
 * the camera-to-target distance changes. Within 15 units it swaps between the two colours every
 * frame, which makes it flicker. ChangeTarget shows the arrow; RemoveTarget or a null target hides
 * it.
 */
using UnityEngine;

public class TargetArrow : MonoBehaviour
{

    public static TargetArrow Instance;
    public MeshRenderer[] childRenderers;
    public GameObject targetObject;
    public GameObject cameraObject;
    Color targetColor = Color.yellow;
    Color baseColor = Color.yellow;
    float distance = 50f;

    void Awake()
    {
        Instance = this;
        childRenderers = GetComponentsInChildren<MeshRenderer>();
        // Instance is set first, then the arrow is hidden, so Update does not run until
        // ChangeTarget turns it on.
        gameObject.SetActive(false);
    }

    void Update()
    {            
        if (targetObject != null)
        {
            gameObject.transform.LookAt(targetObject.transform, cameraObject.transform.up);
            distance = Vector3.Distance(targetObject.transform.position, cameraObject.transform.position);
            foreach (MeshRenderer r in childRenderers)
            {
                if(distance > 15f)
                {
                    // The lerp factor is distance×0.01. At 15 units the colour is 15% of the way
                    // toward baseColor, at 50 units it is 50%, and from 100 units on it is fully
                    // baseColor.
                    r.material.SetColor("_Color", Color.Lerp(targetColor, baseColor, distance * 0.01f));
                }
                else
                {
                    if (r.material.GetColor("_Color") == baseColor)
                    {
                        r.material.SetColor("_Color", targetColor);
                    }
                    else
                    {
                        r.material.SetColor("_Color", baseColor);
                    }
                }
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
        
    public void RemoveTarget()
    {        
        targetObject = null;
        if (gameObject)
            gameObject.SetActive(false);
    }

    public void SetColors(Color initCol, Color targCol)
    {
        baseColor = initCol;
        targetColor = targCol;
    }

    public void ChangeTarget(GameObject newTarget, Color col = default(Color))
    {
        // Passing no colour leaves targetColor as it is.
        if (col == default(Color))
        {
            col = Color.yellow;
        }
        else
        {
            targetColor = col;
        }
        
        // A null target leaves the arrow's target and visibility unchanged.
        if (newTarget != null)
        {
            targetObject = newTarget;
            gameObject.transform.LookAt(targetObject.transform, cameraObject.transform.up);
            gameObject.SetActive(true);
        }
    }
}
