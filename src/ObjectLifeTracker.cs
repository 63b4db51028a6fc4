using UnityEngine;

/// <summary>
/// Lets its object be tracked, so it stays gone when the player comes back from a bonus level.
/// </summary>
public class ObjectLifeTracker : MonoBehaviour
{
    public void AddToObjectsTracker()
    {
        ObjectsTrackingController theController = FindObjectOfType<ObjectsTrackingController>();
        if (theController != null)
        {
            theController.AddObject(gameObject);
        }
    }
}
