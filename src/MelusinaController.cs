/*
 * Passes one-shot flags, set from outside, on to the Animator and particle system: isDiving is
 * copied to the IsDiving parameter and then cleared, and isSplashing spawns a splash particle at
 * the spawner's pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MelusinaController : MonoBehaviour
{
    private Animator myAnim;
    public bool isDiving;
    public bool isSplashing;
    private int splashCount;
    public GameObject splashParticle;
    public Transform splashParticleSpawner;

    // Start is called before the first frame update
    void Start()
    {
        myAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDiving)
        {
            // This line is reached only while isDiving is true, so the Animator parameter is set
            // to true here and never set back to false by this script.
            myAnim.SetBool("IsDiving", isDiving);
            isDiving = false;
        }

        // splashCount is never reset, so each instance spawns particles for the first isSplashing
        // request only.
        if(isSplashing && splashCount == 0)
        {
            Splash();
            splashCount++;
        }
    }

    void Splash()
    {
        Instantiate(splashParticle, splashParticleSpawner.position, splashParticleSpawner.rotation);
        isSplashing = false;
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
