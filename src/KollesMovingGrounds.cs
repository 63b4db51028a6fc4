/*
 * Moves a platform between a top point and a bottom point five units apart. Index 0 starts at the
 * bottom heading up and owns the rock sound. Any other index starts at the top heading down, so a
 * pair swaps levels on each SwitchPositions. GoDown overrides switching and sinks the platform.
 */
using UnityEngine;

public class KollesMovingGrounds : MonoBehaviour
{
    public int myIndex;

    AudioSource rockSound;

    private Vector3 bottomPosition, topPosition, targetPosition;

    public float speed;

    public bool changePosition;

    private bool goDown;

    // Start is called before the first frame update
    void Start()
    {
        if (myIndex == 0)
        {
            bottomPosition = transform.position;
            topPosition = new Vector3(transform.position.x, transform.position.y + 5f, 0f);
            targetPosition = topPosition;
            rockSound = GetComponent<AudioSource>();
        }
        else
        {
            topPosition = transform.position;
            bottomPosition = new Vector3(transform.position.x, transform.position.y - 5f, 0f);
            targetPosition = bottomPosition;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if(changePosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

            // Exact equality holds because MoveTowards returns the target itself once it is within
            // one step. The target is then flipped to the other end for the next switch.
            if (transform.position == targetPosition)
            {
                changePosition = false;

                if (transform.position == topPosition)
                {
                    targetPosition = bottomPosition;
                }
                else
                {
                    targetPosition = topPosition;
                }
            }
        }
        else if (goDown)
        {
            // goDown has no stop flag, but MoveTowards holds still at the bottom once it gets
            // there.
            targetPosition = bottomPosition;
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
        }
    }

    public void SwitchPositions()
    {
        changePosition = true;

        if(myIndex == 0)
        {
            // Only index 0 fetched an AudioSource, so a paired call plays the sound once.
            rockSound.Play();
        }
    }

    public void GoDown()
    {
        changePosition = false;
        goDown = true;

        if (myIndex == 0)
        {
            rockSound.Play();
        }
    }
}
