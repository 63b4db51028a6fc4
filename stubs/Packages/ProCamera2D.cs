// Plain stand-in for ProCamera2D, the camera asset: the settings the game writes, the list of
// camera targets and the shake presets asked for. It moves no camera.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public bool CenterTargetOnStart;
        public bool FollowHorizontal = true;
        public bool FollowVertical = true;
        public float HorizontalFollowSmoothness;
        public float VerticalFollowSmoothness;
        public float OffsetX;
        public float OffsetY;
        public readonly List<Transform> CameraTargets = new List<Transform>();

        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default)
        {
            CameraTargets.Add(targetTransform);
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            CameraTargets.Remove(targetTransform);
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
        public float BottomBoundary;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        internal static ProCamera2DShake instance;
        public static ProCamera2DShake Instance => instance != null ? instance : instance = Object.FindObjectOfType<ProCamera2DShake>();

        public readonly List<string> shaken = new List<string>();
        public void Shake(string presetName) => shaken.Add(presetName);
    }
}
