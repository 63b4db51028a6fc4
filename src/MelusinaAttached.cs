/*
 * Keeps Melusina facing the player by checking every 0.3 seconds while isAlive is true. Dive ends
 * that and throws her as a physics body. When she enters a Water trigger, she is dropped from the
 * camera targets, a splash is spawned and music track 1 starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MelusinaAttached : MonoBehaviour
{
    private Animator myAnim;
    private Rigidbody2D myRigidBody;
    private CameraController theCamera;
    private PlayerController thePlayer;
    public bool isAlive;
    private bool lookLeft;
    public GameObject splash;
    private MusicController theMusicController;

    // Start is called before the first frame update
    void Start()
    {
        myAnim = GetComponent<Animator>();
        myRigidBody = GetComponent<Rigidbody2D>();
        thePlayer = FindObjectOfType<PlayerController>();
        theCamera = FindObjectOfType<CameraController>();
        theMusicController = FindObjectOfType<MusicController>();
        isAlive = true;

        StartCoroutine(MelusinaCo());
    }

    /// <summary>
    /// Sets Left when this object lies to the right of the player, and reuses the last direction
    /// when no player was found. The coroutine restarts itself after every wait, even after isAlive
    /// turns false; it then only skips the update.
    /// </summary>
    IEnumerator MelusinaCo()
    {
        if (isAlive)
        {
            if (thePlayer != null)
            {
                if (transform.position.x - thePlayer.transform.position.x > 0)
                {
                    lookLeft = true;
                }
                else
                {
                    lookLeft = false;
                }
            }
            
            
            myAnim.SetBool("Left", lookLeft);
        }
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(MelusinaCo());
    }

    /// <summary>
    /// Clearing isAlive first stops the facing updates from overriding Left. Gravity is then
    /// enabled and the body is thrown up and to the right at (8.4, 10.4).
    /// </summary>
    public void Dive()
    {
        isAlive = false;
        myAnim.SetBool("Left", false);
        myAnim.SetTrigger("Dive");
        myRigidBody.gravityScale = 1;
        myRigidBody.velocity = new Vector3(8.4f, 10.4f, 0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Water")
        {
            theCamera.theCamera.RemoveCameraTarget(transform, 0.0f);
            Instantiate(splash, transform.position, transform.rotation);
            // Sets the track index before PlayLevelMusic, which plays levelMusic[activeTrack], so
            // the music controller needs at least two level music sources.
            theMusicController.activeTrack = 1;
            theMusicController.PlayLevelMusic();
        }
    }

}
