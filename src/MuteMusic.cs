using UnityEngine;

/// <summary>
/// Silences the current level track as soon as the scene starts; this needs a MusicController in
/// the scene.
/// </summary>
public class MuteMusic : MonoBehaviour
{
    private MusicController musicController;

    // Start is called before the first frame update
    void Start()
    {
        musicController = FindObjectOfType<MusicController>();
        // Sets the volume to zero rather than stopping, so a later SetVolumeHigh brings the same
        // track back at its current position.
        musicController.SetVolumeOff();
    }

    // Update is called once per frame

    void Update()
    {
        
    }
}
