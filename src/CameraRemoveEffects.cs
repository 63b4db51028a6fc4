using UnityEngine;
using UnityEngine.PostProcessing;


/// <summary>
/// Turns post-processing on or off for the camera when asked.
/// </summary>
public class CameraRemoveEffects : MonoBehaviour {
    PostProcessingBehaviour myPostProcessor;

    void Start ()
    {
        myPostProcessor = GetComponent<PostProcessingBehaviour>();
	}

    public void RemoveEffects()
    {
        myPostProcessor.enabled = false;
    }

    /// <summary>
    /// Requires Start to have run first, because the field stays null until then.
    /// </summary>
    public void ActivatePostProcessing()
    {
        myPostProcessor.enabled = true;
    }
}
