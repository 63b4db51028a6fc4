using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
public class DestroyOverTime : MonoBehaviour
{
    public float lifeTime;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DestroyCo());
    }

    /// <summary>
    /// Removes the object lifeTime seconds after Start. This suits effects that have no end of
    /// their own.
    /// </summary>
    private IEnumerator DestroyCo()
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }

}
