/*
 * Spawns the tracking controller prefab at this position on Start, but only when GameManager
 * allows objects to be tracked.
 */
using UnityEngine;

public class TrackingControllerSpawner : MonoBehaviour
{
	public GameObject trackingController;

    private GameManager gameManager;

    private void Awake()
    {
        // Found in Awake so the reference is ready before Start reads it.
        gameManager = FindObjectOfType<GameManager>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
        if (gameManager.objectsCanBeTracked)
        {            
            Instantiate(trackingController, transform.position, transform.rotation);
        }
    }

}
