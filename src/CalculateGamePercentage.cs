/*
 * Computes a completion percentage from the game manager's cave and bonus flags plus four
 * collectible flags. It shows the result in a text field whose colour flickers, then stores and
 * saves it. CalculatePercentage is the entry point and runs the two counting helpers first. Those
 * helpers add to counters held in fields, not locals, so counts from one call carry into the next.
 * Reaching a full set of caves or bonuses also reports back to the game manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CalculateGamePercentage : MonoBehaviour
{
    private GameManager gameManager;
    private int gamePercentage;
    private int finalPercentage;
    public Text percentageText;
    private int numberOfCavesFound;
    private int numberOfSigisFound;
    private float counter;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    void Update()
    {
        // counter starts at zero, so the first frame picks a colour, and a new random opaque
        // colour follows every 0.1 seconds.
        counter -= Time.deltaTime;

        if (counter < 0)
        {
            percentageText.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
            counter = 0.1f;
        }
    }

    void FoundAllCaves()
    {
        // Scans 20 cave flags, and a count of zero is raised to 1.
        for (int i = 0; i < 20; i++)
        {
            if (gameManager.cavesFound[i])
                numberOfCavesFound = numberOfCavesFound + 1;
        }
        if (numberOfCavesFound == 0)
            numberOfCavesFound = 1;
        Debug.Log("Number of caves found = " + numberOfCavesFound);
    }
    void FoundAllSigis()
    {
        for (int i = 0; i < 21; i++)
        {
            if (gameManager.sigiFoundInLevels[i])
                numberOfSigisFound = numberOfSigisFound + 1;
        }
        Debug.Log("Number of Sigi Bonuses found = " + numberOfSigisFound);
    }

    public void CalculatePercentage()
    {
        FoundAllCaves();
        FoundAllSigis();
        Debug.Log("First check done");
        // Nine caves give 60; the manager is told only when the value is exactly 100.
        float cavesFoundInPercentage = (numberOfCavesFound / 15f) * 100;
        Debug.Log(cavesFoundInPercentage);
        if (cavesFoundInPercentage == 100)
            gameManager.FoundAllCaves();
        float sigisFoundInPercentage = (numberOfSigisFound / 21f) * 100;
        Debug.Log(sigisFoundInPercentage);

        if (sigisFoundInPercentage == 100)
            gameManager.FoundAllSigis();
        //50-50 between caves and sigis. Total number of caves = 15 and total number of sigis = 21. Grail, Crown, Lady and Cross add up 12 percentage
        finalPercentage = Mathf.RoundToInt(((cavesFoundInPercentage + sigisFoundInPercentage) / 2) - 12);
        if(gameManager.grailFound)
            finalPercentage += 3;
        if(gameManager.crossFound)
            finalPercentage += 3;
        if(gameManager.crownFound)
            finalPercentage += 3;
        if(gameManager.goldenLadyFound)
            finalPercentage += 3;
        Debug.Log("Finalpercentage = " + finalPercentage +" %");
        // Values above 100 are capped, and zero or negative results show as 1, so 0 percent is
        // never displayed.
        if (finalPercentage > 100)
            finalPercentage = 100;
        else if (finalPercentage <= 0)
            finalPercentage = 1;

        percentageText.text = finalPercentage + "%";
        gameManager.finalScore = finalPercentage;

        // The score is stored on the manager before it is saved.
        gameManager.SaveHighScore();
    }


}
