/*
 * In Awake, when the game manager says play came from a bonus level, it disables this object's
 * AudioSource and destroys the game object of each listed particle system.
 */
using UnityEngine;
#pragma warning disable 0649
public class DontPlayCaveSound : MonoBehaviour
{
    GameManager gameManager;
    bool playSound;
    public ParticleSystem[] theParticles;
    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();

        if(gameManager.fromBonusLevel)
        {
            GetComponent<AudioSource>().enabled = false;
            for(int i = 0; i < theParticles.Length; i++)
            {
                Destroy(theParticles[i].gameObject);
            }
        }
    }

}
