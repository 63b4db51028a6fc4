// Replacement for Easy Save 2's ES2 class: its default save folder under the data folder that
// Application.persistentDataPath names.
using System.IO;
using UnityEngine;

public class ES2
{
    public static string defaultFolder => Path.Combine(Application.persistentDataPath, "EasySave");

    public static void DeleteDefaultFolder()
    {
        if (Directory.Exists(defaultFolder)) Directory.Delete(defaultFolder, true);
    }
}
