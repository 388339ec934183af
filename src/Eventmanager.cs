/*
 * Routes named events that carry no arguments. A lazily found scene singleton keeps one UnityEvent
 * per name, listeners register and unregister under that name, and TriggerEvent invokes every
 * listener stored for it.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class Eventmanager: MonoBehaviour {

    private Dictionary<string, UnityEvent> eventDictionary;

    private static Eventmanager eventManager;

    public static Eventmanager instance
    {
        get
        {
            // The first access searches the scene and builds the dictionary; if no Eventmanager
            // exists it logs an error and returns null.
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(Eventmanager)) as Eventmanager;

                if (!eventManager)
                {
                    Debug.LogError ("There needs to be one active EventManger script on a GameObject in your scene.");
                }
                else
                {
                    eventManager.Init (); 
                }
            }

            return eventManager;
        }
    }

    void Init ()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
    }

    public static void StartListening (string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        // The first listener for a name creates its UnityEvent; later listeners are added to that
        // same event.
        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
            thisEvent.AddListener (listener);
        } 
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener (listener);
            instance.eventDictionary.Add (eventName, thisEvent);
        }
    }

    public static void StopListening (string eventName, UnityAction listener)
    {
        // Checks the cached field rather than instance, so unregistering never starts a scene
        // search or creates the dictionary.
        if (eventManager == null)
        {
            return;
        }
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
            thisEvent.RemoveListener (listener);
        }
    }

    public static void TriggerEvent (string eventName)
    {
        UnityEvent thisEvent = null;
        // Names with no registered listener are ignored.
        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
            thisEvent.Invoke ();
        }
    }
}
