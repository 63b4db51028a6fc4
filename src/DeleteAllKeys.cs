/*
 * When DeleteAllPlayerPrefs is called, it wipes every PlayerPrefs key and ES2's default save
 * folder.
 */
using UnityEngine;

public class DeleteAllKeys : MonoBehaviour
{
    public void DeleteAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        ES2.DeleteDefaultFolder();
    }



}
