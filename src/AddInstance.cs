/*
 * Keeps one object of this kind across scene loads: the first survives loads, and later copies
 * deactivate and destroy themselves in Awake.
 */
using UnityEngine;

public class AddInstance : MonoBehaviour {
    static AddInstance Instance;

    void Awake()
    {
        // Destroy if we already have an instance in this scene
        if (Instance)
        {
            gameObject.SetActive(false);
            DestroyImmediate(gameObject);
        }
        else
        {
            // Otherwise set the static instance and stop the object being destroyed when the scene unloads
            DontDestroyOnLoad(this);
            Instance = this;
        }
    }
}
