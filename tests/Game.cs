using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh: no objects, no saves, the build list of Scenes.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Scenes.UseBuildList();
        Debug.logToConsole = false;
        UnityEngine.Random.InitState(7);
    }

    protected static GameManager gameManager => GameManager.instance;
    protected static Rewired.Player input => Rewired.ReInput.players.GetPlayer(0);
    protected static string scene => SceneManager.GetActiveScene().name;

    /// <summary>A level reached from the map: the GameManager as LevelSelect leaves it, with 3 lives
    /// and no coins, then the level's first frame.</summary>
    protected static void PlayLevel(string level)
    {
        Host.Build(() => Scenes.GameManager());
        GameManager.instance.ResetLevelData();
        GameManager.instance.currentLives = 3;
        GameManager.instance.currentCoins = 0;
        Host.LoadScene(level);
        Host.Frame();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static GameObject Named(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => Named(name).GetComponent<Text>().text;

    /// <summary>Builds objects into the running scene, as if they had been in its file.</summary>
    protected static T Build<T>(Func<T> build)
    {
        T made = default;
        Host.Build(() => made = build());
        return made;
    }

    /// <summary>An object of the running scene with the script and a box collider; its fields are
    /// set after Awake, before its Start.</summary>
    protected static T Spawn<T>(string name, float x = 0, float y = 0) where T : Component, new() => Build(() =>
    {
        var script = Scenes.Add<T>(name);
        if (script.GetComponent<Collider2D>() == null) script.gameObject.AddComponent<BoxCollider2D>();
        script.transform.position = new Vector3(x, y, 0);
        return script;
    });

    protected static void RunUntilScene(string name, float maxSeconds = 10)
    {
        for (float t = 0; t < maxSeconds && scene != name; t += 1 / 60f) Host.Frame();
        Assert.Equal(name, scene);
    }

    protected static void Touch(Component a, Component b, string message = "OnTriggerEnter2D") => Host.Contact(a.gameObject, b.gameObject, message);
}

public static class Inspector
{
    /// <summary>Fills the empty inspector fields of a script as a scene file would: sounds, images,
    /// animators and other components on children, points and objects at the script's place,
    /// blank sprites, one text per language.</summary>
    public static T Fill<T>(this T script) where T : MonoBehaviour
    {
        for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(script) != null) continue;
                object value = null;
                if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform))
                {
                    var go = new GameObject(f.Name);
                    go.transform.position = script.transform.position;
                    value = f.FieldType == typeof(GameObject) ? go : go.transform;
                }
                else if (f.FieldType == typeof(Sprite)) value = new Sprite(f.Name);
                else if (f.FieldType == typeof(string[])) value = Scenes.Languages.Select(l => f.Name + " " + l).ToArray();
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(GameObject).Assembly)
                    value = Host.Child(script.gameObject, f.Name).AddComponent(f.FieldType);
                if (value != null) f.SetValue(script, value);
            }
        }
        return script;
    }
}
