/*
 * Sets up the scene camera on load according to the scene's name. It also turns shake requests
 * into named camera shakes plus controller vibration. Awake turns on centring on the target before
 * Start runs. Start finds the player, the numeric boundaries and the level end, and then uses them
 * without null checks, except for the level end in normal levels.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraController : MonoBehaviour
{
    private PlayerController target;
    [HideInInspector]
    public ProCamera2D theCamera;
    [HideInInspector]
    public ProCamera2DNumericBoundaries theBoundaries;
    private LevelEnd theLevelEnd;
    private float leftLimit;

    [HideInInspector]
    void Awake()
    {
        theCamera = FindObjectOfType<ProCamera2D>();
        theCamera.CenterTargetOnStart = true;
    }

    void Start()
    {
        target = FindObjectOfType<PlayerController>();
        theBoundaries = FindObjectOfType<ProCamera2DNumericBoundaries>();
        theLevelEnd = FindObjectOfType<LevelEnd>();

        // The level select screen gets a fixed view at the origin, with following, offsets and
        // boundaries all turned off.
        if (SceneManager.GetActiveScene().name == "LevelSelect")
        {
            theCamera.transform.position = new Vector3(0f, 0f, -10f);
            theBoundaries.enabled = false;
            theCamera.CenterTargetOnStart = false;
            theCamera.FollowHorizontal = false;
            theCamera.FollowVertical = false;
            theCamera.OffsetX = 0f;
            theCamera.OffsetY = 0f;
        }
        else if (SceneManager.GetActiveScene().name.EndsWith("Bonus"))
        {
            theCamera.AddCameraTarget(target.transform);
            if (SceneManager.GetActiveScene().name == "Level6Bonus")
                theBoundaries.RightBoundary = GameObject.Find("BonusLevelExit").transform.position.x + 10f;
            else if (SceneManager.GetActiveScene().name == "LevelXBonus")
                theBoundaries.RightBoundary = 23f;
            else
                theBoundaries.RightBoundary = GameObject.Find("BonusLevelExit").transform.position.x + 6f;
        }
        else
        {
            theCamera.AddCameraTarget(target.transform);
            // In normal levels the right edge sits 9 units past the level end. With no level end,
            // the boundary keeps whatever the scene set.
            if (theLevelEnd != null)
                theBoundaries.RightBoundary = theLevelEnd.transform.position.x + 9f;
        }
    }

    /// <summary>
    /// Strength above 0.7 shakes big, above 0.4 medium, and anything else small, so 0.5 gives
    /// medium. When ShakeScreen is off, neither the shake nor the vibration happens.
    /// </summary>
    public void Screenshake(float toShake)
    {
        if (GameManager.instance.ShakeScreen)
        {
            if (toShake > 0.7f)
            {
                ProCamera2DShake.Instance.Shake("SigiBigExplosion");
                target.VibrateController(0, 0.9f, 0.15f);
            }
            else if (toShake > 0.4f)
            {
                ProCamera2DShake.Instance.Shake("SigiMediumExplosion");
                target.VibrateController(1, 0.6f, 0.12f);
            }
            else
            {
                ProCamera2DShake.Instance.Shake("SigiSmallExplosion");
                target.VibrateController(0, 0.2f, 0.10f);
            }
        }
    }

    /// <summary>
    /// This shake ignores the ShakeScreen setting.
    /// </summary>
    public void RespawnShake()
    {
        ProCamera2DShake.Instance.Shake("SigiRespawn");
    }
}
