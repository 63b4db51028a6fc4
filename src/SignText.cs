/*
 * Sets a UI Text once, on Start, to the string at LevelManager's activeLanguage index.
 * textToDisplay needs an entry for each language index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignText : MonoBehaviour
{
	private LevelManager theLevelManager;

    public Text theTextfield;

    public string[] textToDisplay;
    // Start is called before the first frame update
    void Start()
    {
        theLevelManager = FindObjectOfType<LevelManager>();
        DisplayText();
    }

    void DisplayText()
    {
        string currentText = textToDisplay[theLevelManager.activeLanguage];

        theTextfield.text = currentText;

    }
}
