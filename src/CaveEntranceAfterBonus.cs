/*
 * On returning from a bonus level, replaces this closed entrance with an open one and places a
 * message beside it.
 */
using UnityEngine;

public class CaveEntranceAfterBonus : MonoBehaviour
{
    private GameManager gameManager;
    public GameObject openEntrance;
    public GameObject textOnceDone;
    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();

        if (gameManager.fromBonusLevel)
        {
            // The name picks the side: "Left" puts the text 1 unit to the right, and "Right" puts
            // it 1 unit to the left. Any other name gets no text but still swaps.
            if (gameObject.name.Contains("Left"))
                Instantiate(textOnceDone, new Vector3(transform.position.x + 1f, transform.position.y, 0), transform.rotation);
            else if (gameObject.name.Contains("Right"))
                Instantiate(textOnceDone, new Vector3(transform.position.x - 1f, transform.position.y, 0), transform.rotation);
            Instantiate(openEntrance, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
