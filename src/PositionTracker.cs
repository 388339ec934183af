/*
 * Holds a global flag for whether world position is being sent; WorldPositionToggle sets it and
 * every level load clears it.
 */
using UnityEngine;

public class PositionTracker : MonoBehaviour
{
    public static PositionTracker Instance;
    public bool sendingWorldPosition;

    private void Awake()
    {
        Instance = this;
    }

    void OnLevelWasLoaded()
    {
        sendingWorldPosition = false;
    }

    public void WorldPositionToggle(bool toggle)
    {
        sendingWorldPosition = toggle;
    }
}
