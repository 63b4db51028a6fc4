// The start: plays Unity's part through the stand-in in stubs/ and runs the game's own classes
// from the language screen to the level map, printing what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    static Dictionary<string, object> savedBefore = new Dictionary<string, object>();

    /// <summary>
    /// Builds the first scene, clicks through the language screen and the main menu, holds Right
    /// until Level0 ends, and then prints the level map's doors and marker. Each step waits for its
    /// scene before it calls the next screen's handler.
    /// </summary>
    public static void Main()
    {
        // Keeps Debug output off the console, so that only the lines printed here appear.
        Debug.logToConsole = false;
        Host.Reset();
        Scenes.UseBuildList();
        Host.LoadScene("LanguageSelect");
        Host.Frames(5);
        Show();
        Console.WriteLine("Selected: " + UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);

        Console.WriteLine("> click English");
        UnityEngine.Object.FindObjectOfType<LanguageController>().SetEnglish();
        RunUntilScene("MainMenu");
        Host.RunFor(1);
        Show();

        Console.WriteLine("> click New game");
        UnityEngine.Object.FindObjectOfType<MainMenu>().NewGame();
        RunUntilScene("Level0");
        Host.RunFor(1);
        Show();

        var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        var ground = GameObject.Find("Ground");
        // The ground collision is reported once, by its message name, so PlayerController counts
        // one ground contact and grounded jumps and animation work; no exit is ever reported.
        Host.Contact(player.gameObject, ground, "OnCollisionEnter2D");
        Console.WriteLine("> hold Right");
        player.player.Press("Right");
        var touched = new HashSet<GameObject>();
        string shown = null;
        // Ends when the active scene is no longer Level0, or after 1800 frames, whichever comes
        // first.
        for (int frame = 0; frame < 60 * 30 && SceneManager.GetActiveScene().name == "Level0"; frame++)
        {
            Host.Frame();
            // The physics engine's part: the ground holds the hero up, and contacts are reported once.
            if (player != null && player.transform.position.y < 0)
            {
                player.transform.position = new Vector3(player.transform.position.x, 0, 0);
                player.myRigidBody.velocity = new Vector2(player.myRigidBody.velocity.x, 0);
            }
            // The coins and level ends are copied into a list before any contact is reported,
            // because a contact can remove an object while the list is walked. Each object is
            // reported once, when the hero comes within 1 unit: Coin0 near x 5, Coin1 near x 6,
            // the level end near x 60.
            foreach (var other in UnityEngine.Object.FindObjectsOfType<Coin>().Select(c => c.gameObject)
                .Concat(UnityEngine.Object.FindObjectsOfType<LevelEnd>().Select(e => e.gameObject)).ToList())
            {
                if (player == null || touched.Contains(other)) continue;
                if (Vector2.Distance(player.transform.position, other.transform.position) < 1)
                {
                    touched.Add(other);
                    Console.WriteLine("> the hero touches " + other.name + " at x = " + other.transform.position.x);
                    Host.Contact(player.gameObject, other);
                }
            }
            // With ?. a missing text gives null, and concatenation turns that into an empty
            // string, so with neither text present counts is " ". Only a change is printed.
            string counts = GameObject.Find("CoinText")?.GetComponent<Text>().text + " " + GameObject.Find("LivesText")?.GetComponent<Text>().text;
            if (counts != shown) Console.WriteLine("  coins and lives: " + (shown = counts));
        }
        RunUntilScene("LevelSelect");
        Host.RunFor(2);
        Show();
        var map = GameObject.Find("SigiLevelSelect");
        Console.WriteLine("Doors: " + string.Join(", ", Enumerable.Range(0, 3)
            .Select(i => "Door" + i + " " + GameObject.Find("Door" + i).GetComponentInChildren<SpriteRenderer>().sprite.name)));
        // Marker x is printed with one decimal, for example 0.0.
        Console.WriteLine("Marker at x = " + map.transform.position.x.ToString("F1") + ", Level1 unlocked: " + GameManager.instance.unlockedLevels[1]);
        Host.Quit();
    }

    static void RunUntilScene(string name)
    {
        // Gives up after 600 frames even if the scene never became active.
        for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != name; i++) Host.Frame();
    }

    /// <summary>The scene's name, its texts, and the saves that changed since the last look.</summary>
    static void Show(bool withSaves = true)
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + " (build index " + SceneManager.GetActiveScene().buildIndex + ")");
        // A label that sits under another object, such as a button's child named Text, is shown
        // under its parent's name, for example NewGameButton.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != string.Empty))
            Console.WriteLine("  " + (text.transform.parent ?? text.transform).name + ": " + text.text.Replace("\n", " / "));
        if (!withSaves) return;
        var saved = PlayerPrefs.Snapshot();
        // A key counts as changed when it is new or its value differs by Equals. Keys that
        // disappeared are not reported.
        var changed = saved.Where(p => !savedBefore.TryGetValue(p.Key, out var v) || !v.Equals(p.Value)).Select(p => p.Key + "=" + p.Value).ToList();
        if (changed.Count > 0) Console.WriteLine("  saved: " + string.Join(", ", changed));
        savedBefore = saved;
    }
}
