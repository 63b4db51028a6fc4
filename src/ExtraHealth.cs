/*
 * When the player touches this pickup, it tells the level manager to add healthToGive and play the
 * health-up sound, then removes itself.
 */
using UnityEngine;
#pragma warning disable 0649
public class ExtraHealth : MonoBehaviour
{
    public int healthToGive;
    private LevelManager theLevelManager;
    // Start is called before the first frame update
    void Start()
    {
        theLevelManager = FindObjectOfType<LevelManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            theLevelManager.AddHealth(healthToGive);
            theLevelManager.HealthUpSound();
            Destroy(gameObject);
        }
    }
}
