/*
 * Once at Start, sets its Text component to the entry of instructionsText picked by the game
 * manager's current language number, so the array needs an entry for each language index.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0649
public class ControllerLegend : MonoBehaviour
{
    private GameManager gameManager;
    private Text myText;
    public string[] instructionsText;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        myText = GetComponent<Text>();

        myText.text = instructionsText[gameManager.currentGameLanguage];
    }
}
