/*
 * Outside scenes whose name contains "Bonus", picks once on Start the sprite at LevelManager's
 * dayTime index. mySprite needs an entry for each dayTime value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpriteDaytime : MonoBehaviour
{
	private SpriteRenderer theSpriteRenderer;

    public Sprite[] mySprite;

    private LevelManager theLevelManager;

    void Start()
    {
        if (!SceneManager.GetActiveScene().name.Contains("Bonus"))
        {
            theLevelManager = FindObjectOfType<LevelManager>();
            theSpriteRenderer = GetComponent<SpriteRenderer>();
            SetDaytimeSprite();
        }
    }

    void SetDaytimeSprite()
    {
        theSpriteRenderer.sprite = mySprite[theLevelManager.dayTime];
    }
}
