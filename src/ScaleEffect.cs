using System.Collections;
using UnityEngine;

/// <summary>
/// Makes a UI text pop: scales it up at once, then back to 1 over scaleTime.
/// </summary>
public class ScaleEffect : MonoBehaviour
{
    public float scaleSize = 1.5f;
    public float scaleTime = 0.2f;

    public void ScaleUIText()
    {
        StopAllCoroutines();
        StartCoroutine(ScaleUITextCo());
    }

    IEnumerator ScaleUITextCo()
    {
        float size = scaleSize;
        transform.localScale = new Vector3(size, size, 1f);
        while (size > 1f)
        {
            yield return null;
            size -= (scaleSize - 1f) * Time.deltaTime / scaleTime;
            if (size < 1f)
            {
                size = 1f;
            }
            transform.localScale = new Vector3(size, size, 1f);
        }
    }
}
