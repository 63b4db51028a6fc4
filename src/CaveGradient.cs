/*
 * Keeps this object centred on the main camera after each frame's movement, at z zero.
 */
using UnityEngine;

public class CaveGradient : MonoBehaviour
{

    void LateUpdate()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
    }
}
