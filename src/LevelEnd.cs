/*
 * Finishes a level when the player touches it. LevelEndCo copies coins and lives into GameManager
 * and records this level's flags. It recomputes the completion score if a best time exists, plays
 * the celebration and saves time and progress. It then unlocks the next level and loads
 * LevelSelect. CalculatePercentage turns cave and bonus counts into a score from 1 to 100, stored
 * as finalScore. In the scene named Level0 the trigger is moved to x = 132 at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEnd : MonoBehaviour
{
    private GameManager gameManager;
    private PlayerController thePlayer;
    private CameraController theCamera;
    private LevelManager theLevelManager;

    public float waitToMove;
    private bool movePlayer;

    public float waitToFart;
    public Animator signAnim;
    public Animator chimneyAnim;

    public GameObject chimneySmoke;

    public GameObject chipVanParticle;

    public AudioSource signSound;
    public AudioSource blingSound;
    
    public Transform fireWorksSource;

    private MusicController theMusicController;

    private ShakeCameraController cameraShaker;

    //Stats

    private ObjectsTrackingController theController;

    private int levelTime;

    private int gamePercentage;
    private int finalPercentage;
    private int numberOfCavesFound;
    private int numberOfSigisFound;
    private float counter;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theCamera = FindObjectOfType<CameraController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        cameraShaker = GetComponent<ShakeCameraController>();

        theMusicController = FindObjectOfType<MusicController>();

        if(SceneManager.GetActiveScene().name == "Level0")
        {
            transform.position = new Vector3(132f, transform.position.y, transform.position.z);
            
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // The tracking object is removed before the end sequence starts.
            if (FindObjectOfType<ObjectsTrackingController>() != null)
            {
                theController = FindObjectOfType<ObjectsTrackingController>();
                Destroy(theController.gameObject);
            }

            

            StartCoroutine(LevelEndCo());
        }
    }

    void FoundAllCaves()
    {
        // This counts the first 20 entries. A count of zero is raised to one, so the lowest cave
        // share is 1/15, about 6.7%.
        for(int i = 0; i < 20; i++)
        {
            if(gameManager.cavesFound[i])
            {
                numberOfCavesFound += 1;
            }
        }

        if(numberOfCavesFound == 0)
        {
            numberOfCavesFound = 1;
        }
        Debug.Log("Number of caves found = " + numberOfCavesFound);
    }

    void FoundAllSigis()
    {
        // This counts 21 entries, matching the divisor of 21 used below.
        for (int i = 0; i < 21; i++)
        {
            if (gameManager.sigiFoundInLevels[i])
            {
                numberOfSigisFound += 1;
            }
        }

        Debug.Log("Number of Sigi Bonuses found = " + numberOfSigisFound);
    }

    public void CalculatePercentage()
    {
        FoundAllCaves();
        FoundAllSigis();

        Debug.Log("First check done");

        // Caves are scored out of 15 and bonuses out of 21. Only an exact share of 100 calls the
        // matching GameManager method.
        float cavesPercentage = numberOfCavesFound / 15f * 100f;
        Debug.Log(cavesPercentage);

        if(cavesPercentage == 100f)
        {
            gameManager.FoundAllCaves();
        }

        float sigisPercentage = numberOfSigisFound / 21f * 100f;
        Debug.Log(sigisPercentage);

        if(sigisPercentage == 100f)
        {
            gameManager.FoundAllSigis();
        }

        // For example, 9 caves (60%) and 14 of 21 bonuses (66.7%) average 63.3 and round to 63,
        // and the 12-point deduction leaves 51. All four relics found add 12, giving 63, which
        // exactly cancels the deduction.
        finalPercentage = Mathf.RoundToInt((cavesPercentage + sigisPercentage) / 2f);

        finalPercentage -= 12;

        if(gameManager.grailFound)
        {
            finalPercentage += 3;
        }

        if(gameManager.crossFound)
        {
            finalPercentage += 3;
        }

        if (gameManager.crownFound)
        {
            finalPercentage += 3;
        }

        if (gameManager.goldenLadyFound)
        {
            finalPercentage += 3;
        }

        Debug.Log("Finalpercentage = " + finalPercentage + " %");

        // For example, one cave and no bonuses give round(3.33) = 3, and minus 12 that is -9,
        // which is stored as 1.
        if(finalPercentage > 100)
        {
            finalPercentage = 100;
        } else if (finalPercentage <= 0)
        {
            finalPercentage = 1;
        }

        gameManager.finalScore = finalPercentage;

        gameManager.SaveHighScore();
    }

    public IEnumerator LevelEndCo()
    {
        // These values are copied first, so they sit in GameManager before any of the saves below.
        gameManager.currentCoins = theLevelManager.coinCount;
        gameManager.currentLives = theLevelManager.currentLives;

        gameManager.AddCoinStats();

        thePlayer.canMove = false;
        thePlayer.invincible = true;
        thePlayer.myRigidBody.velocity = Vector3.zero;

        signAnim.SetTrigger("CloseSign");
        chimneyAnim.SetTrigger("Shake");

        signSound.Play();

        // Level numbers are build indices minus 3, so level 0 is build index 3. This number
        // indexes sigiFoundInLevels, cavesFound and unlockedLevels.
        gameManager.lastPlayedLevel = SceneManager.GetActiveScene().buildIndex - 3;

        if (gameManager.allSigisFound)
        {
            gameManager.sigiFoundInLevels[gameManager.lastPlayedLevel] = true;
        }

        if (gameManager.caveFoundInCurrentLevel)
        {
            gameManager.cavesFound[gameManager.lastPlayedLevel] = true;
        }

        // The percentage is recomputed only when a best time is on record. It runs after this
        // level's flags are set, so the new finds count.
        if(GameManager.instance.bestTimeEver != 0)
        {
            CalculatePercentage();
            Debug.Log("Recalculating percentage");
        }

        yield return new WaitForSeconds(.5f);

        gameManager.AddZombieStats();

        Instantiate(chipVanParticle, fireWorksSource.position, fireWorksSource.rotation);
        cameraShaker.ShakeCamera();
        theMusicController.PlayStingerMusic();
        theMusicController.StopLevelMusic();

        blingSound.Play();

        yield return new WaitForSeconds(.1f);

        thePlayer.myAnimator.SetBool("Dance", true);

        //Save Time

        gameManager.SaveTime();

        // After the stinger come a 0.1 s pause, a dance lasting waitToFart + 0.3 s, and then
        // waitToMove before the player runs right.
        yield return new WaitForSeconds(waitToFart + .3f);

        thePlayer.myAnimator.SetBool("Dance", false);

        thePlayer.Fart();

        yield return new WaitForSeconds(waitToMove);

        // Camera following is switched off before the player starts running right.
        theCamera.theCamera.FollowHorizontal = false;
        theCamera.theCamera.FollowVertical = false;

        thePlayer.runRight = true;

        // lastPlayedLevel + 1 must be a valid index in unlockedLevels.
        gameManager.unlockedLevels[gameManager.lastPlayedLevel + 1] = true;

        if(gameManager.lastPlayedLevel == 0)
        {
            gameManager.gameOver = false;
        }

        // Progress is saved before the scene load is requested.
        gameManager.SaveProgress();
        gameManager.nextSceneName = "LevelSelect";
        gameManager.LoadSceneByName(gameManager.nextSceneName);
    }
}
