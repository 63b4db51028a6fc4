using UnityEngine;
using UnityEngine.UI;

public class TextByLanguage : MonoBehaviour
{    
    [SerializeField]
    private string[] textToDisplay;
    // Start is called before the first frame update
    void Start()
    {
        // currentGameLanguage must be in range for this array.
        GetComponent<Text>().text = textToDisplay[GameManager.instance.currentGameLanguage];
    }    
}
