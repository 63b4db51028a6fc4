using UnityEngine;

public class ShakeCameraController : MonoBehaviour
{
	private CameraController theCamera;

    public float shakeAmount;
    // Start is called before the first frame update
    void Start()
    {
        theCamera = FindObjectOfType<CameraController>();
    }

    /// <summary>
    /// Forwards this object's shakeAmount to the scene's CameraController, found once in Start.
    /// </summary>
    public void ShakeCamera()
    {
        theCamera.Screenshake(shakeAmount);
    }
}
