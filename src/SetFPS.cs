/*
 * Asks for 60 frames per second through Application.targetFrameRate when the scene starts; Update
 * does nothing.
 */
using UnityEngine;

public class SetFPS : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
