/*
 * Drives a language-picker scene. On start it fades in and focuses the button for the saved
 * language. Each Set method saves a code from 0 to 5 through GameManager, plays the select sound
 * and loads MainMenu one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class LanguageController : MonoBehaviour
{
    private GameManager gameManager;
    private AudioSource buttonSelect;
    public GameObject[] buttons;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    void Start()
    {
        StartCoroutine(SetLanguageFocus());
        buttonSelect = GetComponent<AudioSource>();
        gameManager.FadeIn();
    }

    public void SetEnglish()
    {
        gameManager.SaveLanguageSetting(0);
        StartCoroutine(EndOfScene());
    }

    public void SetFrench()
    {
        gameManager.SaveLanguageSetting(1);
        StartCoroutine(EndOfScene());
    }

    public void SetGerman()
    {
        gameManager.SaveLanguageSetting(2);
        StartCoroutine(EndOfScene());
    }

    public void SetLuxemburgish()
    {
        gameManager.SaveLanguageSetting(3);
        StartCoroutine(EndOfScene());
    }

    public void SetSpanish()
    {
        gameManager.SaveLanguageSetting(4);
        StartCoroutine(EndOfScene());
    }

    public void SetPortuguese()
    {
        gameManager.SaveLanguageSetting(5);
        StartCoroutine(EndOfScene());
    }

    public void ResetStats()
    {
        GameManager.instance.ResetStats();
    }

    IEnumerator EndOfScene()
    {
        buttonSelect.Play();
        // One frame passes after the sound starts and before the scene load is requested.
        yield return null;
        gameManager.LoadSceneByName("MainMenu");
    }

    IEnumerator SetLanguageFocus()
    {
        int i = gameManager.currentGameLanguage;
        // The selection is cleared, then set a frame later. The buttons must be ordered by
        // language code because the saved code indexes the array.
        EventSystem.current.SetSelectedGameObject(null);
        yield return null;
        EventSystem.current.SetSelectedGameObject(buttons[i]);
    }
}
