/*
 * Sets the world rotation to zero every frame, so the crate effect stays upright however its
 * parent turns.
 */
using UnityEngine;

public class CrateParticle : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        this.transform.eulerAngles = new Vector3(0, 0, 0);
    }
}
