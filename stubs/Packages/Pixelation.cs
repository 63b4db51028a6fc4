// Plain stand-in for the Pixelation image effect: its block count and enabled state; nothing is drawn.
using UnityEngine;

namespace Assets.Pixelation.Scripts
{
    public class Pixelation : MonoBehaviour
    {
        public float BlockCount;
    }
}
