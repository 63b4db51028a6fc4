/*
 * A one-shot speech trigger. When the player enters, it gives LevelManager the string for the
 * active language, asks it to refresh the speech text, and destroys itself.
 */
using UnityEngine;

public class SpeechTextContent : MonoBehaviour
{
    private LevelManager theLevelManager;

    public string[] textToDisplay;
    // Start is called before the first frame update
    void Start()
    {
        theLevelManager = FindObjectOfType<LevelManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            theLevelManager.textToDisplay = textToDisplay[theLevelManager.activeLanguage];
            theLevelManager.UpdateSpeechText();
            Destroy(gameObject);
        }
    }  
}
