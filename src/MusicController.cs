/*
 * Holds the level's music sources and applies play, pause, stop, volume and swap commands to
 * whichever entry activeTrack selects. At start the track is the level manager's dayTime when
 * useDayTime is set, otherwise 0. Other scripts may change activeTrack before calling these
 * methods.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    private LevelManager theLevelManager;
    public AudioSource[] levelMusic;
    public AudioSource stingerMusic;
    public AudioSource alternativeLevelMusic;
    public bool useDayTime;
    public int activeTrack;

    // Start is called before the first frame update
    void Start()
    {
        theLevelManager = FindObjectOfType<LevelManager>();

        if (useDayTime)
        {
            activeTrack = theLevelManager.dayTime;
        }

        else
        {
            activeTrack = 0;
        }

        PlayLevelMusic();
    }

    public void PlayLevelMusic()
    {
        // activeTrack must be a valid index into levelMusic; for example, a dayTime of 3 with
        // three sources throws IndexOutOfRangeException.
        levelMusic[activeTrack].Play();
    }

    public void PauseLevelMusic()
    {
        levelMusic[activeTrack].Pause();
    }

    public void UnPauseLevelMusic()
    {
        levelMusic[activeTrack].UnPause();
    }

    public void StopLevelMusic()
    {
        levelMusic[activeTrack].Stop();
    }

    public void PlayStingerMusic()
    {
        stingerMusic.Play();
    }
    public void SwitchMusics()
    {
        // Replaces the array slot rather than playing anything. Later calls act on
        // alternativeLevelMusic, while the replaced source keeps whatever state it was in.
        levelMusic[activeTrack] = alternativeLevelMusic;
    }

    public void SetVolumeLow()
    {
        levelMusic[activeTrack].volume = 0.4f;
    }

    public void SetVolumeHigh()
    {
        levelMusic[activeTrack].volume = 1f;
    }

    public void SetVolumeOff()
    {
        levelMusic[activeTrack].volume = 0f;
    }

}
