using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_FirstLaunchSavesDefaultsAndTheChosenLanguage()
    {
        Host.LoadScene("LanguageSelect");
        Host.Frames(2);

        Assert.Equal(1, PlayerPrefs.GetInt("touchScreenSettings"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameOver"));
        Assert.True(PlayerPrefs.HasKey("unlockedLevels20") && PlayerPrefs.HasKey("bestScore") && PlayerPrefs.HasKey("totalGameTime"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShakeScreen"));
        Assert.Equal("EnglishButton", EventSystem.current.currentSelectedGameObject.name);

        Find<LanguageController>().SetFrench();
        Assert.Equal(1, PlayerPrefs.GetInt("gameLanguage"));
        Host.Frame();
        Assert.Equal("LanguageSelect", scene);
        RunUntilScene("MainMenu");
        Assert.Equal(1, gameManager.currentGameLanguage);
    }

    [Fact]
    public void J2_LaterLaunchLoadsTheSavesAndGoesToTheMenu()
    {
        PlayerPrefs.SetInt("touchScreenSettings", 0);
        PlayerPrefs.SetInt("gameLanguage", 2);
        PlayerPrefs.SetInt("unlockedLevels4", 1);
        PlayerPrefs.SetInt("lastPlayedLevel", 4);
        PlayerPrefs.SetInt("bestScore", 55);
        PlayerPrefs.SetFloat("totalGameTime", 321f);

        Host.LoadScene("LanguageSelect");
        var first = gameManager;
        Host.Frame();

        Assert.Equal("MainMenu", scene);
        Assert.Equal(2, first.currentGameLanguage);
        Assert.False(first.touchSceenControls);
        Assert.True(first.unlockedLevels[4]);
        Assert.Equal(4, first.lastPlayedLevel);
        Assert.Equal(55, first.bestScore);
        Assert.Equal(321f, first.totalGameTime);

        Host.Build(() => Scenes.GameManager());
        Host.Frame();
        Assert.Same(first, gameManager);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
    }
}
