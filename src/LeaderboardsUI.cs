/*
 * Holds a leaderboard panel's animator, texts and sound, plus two view flags. It declares no
 * methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeaderboardsUI : MonoBehaviour
{
    public Animator steamLeaderBoardAnim;

    public GameObject steamLeaderBoard;

    public Text leaderBoardNameText, scoreTitleText;

    private AudioSource mySound;

    private bool scoreLeaderBoardOn, timeLeaderBoardOn;
}
