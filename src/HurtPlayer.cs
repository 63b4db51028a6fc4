/*
 * Takes damageToGive from the player through the level manager when they enter this trigger, and
 * again on each physics step they stay inside it.
 */
using UnityEngine;

public class HurtPlayer : MonoBehaviour
{
    private LevelManager theLevelManager;
    public int damageToGive;
    private void Start() {
        theLevelManager = FindObjectOfType<LevelManager>();
    }
    public void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            theLevelManager.HurtPlayer(damageToGive);
        }
    }

    public void OnTriggerStay2D(Collider2D other) {
        if (other.tag == "Player") {
            theLevelManager.HurtPlayer(damageToGive);
        }
    }
}
