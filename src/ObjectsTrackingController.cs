using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remembers the level's objects that are used up (an opened treasure box, a stomped stash) while
/// the player visits a bonus level, and removes them again when the level is reloaded.
/// </summary>
public class ObjectsTrackingController : MonoBehaviour
{
    private List<string> trackedObjects = new List<string>();

    void Awake()
    {
        // Kept across the trip to the bonus level and back.
        DontDestroyOnLoad(gameObject);
    }

    public void AddObject(GameObject objectToTrack)
    {
        trackedObjects.Add(objectToTrack.name);
    }

    /// <summary>
    /// Destroys the objects of the tracked names in the reloaded level.
    /// </summary>
    public void KillObjects()
    {
        foreach (string objectName in trackedObjects)
        {
            GameObject trackedObject = GameObject.Find(objectName);
            if (trackedObject != null)
            {
                Destroy(trackedObject);
            }
        }
    }
}
