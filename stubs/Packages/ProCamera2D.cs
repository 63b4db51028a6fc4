// Stand-in for ProCamera2D, the camera asset: the settings the game writes, the camera targets
// and the shake presets asked for. Each LateUpdate it moves its camera to the targets' weighted
// mean and keeps the view inside the boundaries in use; it does not smooth the motion.
using System;
using System.Collections.Generic;
using System.Linq;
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
        readonly List<(Transform target, float influenceH, float influenceV, Vector2 offset)> targets = new List<(Transform, float, float, Vector2)>();
        public IEnumerable<Transform> CameraTargets => targets.Select(t => t.target);

        /// <summary>
        /// The duration argument is ignored here, so the target counts at full influence at once.
        /// ProCamera2D instead fades the influence in over that many seconds.
        /// </summary>
        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default)
        {
            targets.Add((targetTransform, targetInfluenceH, targetInfluenceV, targetOffset));
        }

        /// <summary>
        /// Removal is immediate here, whatever the duration. ProCamera2D fades the target's
        /// influence out over the duration.
        /// </summary>
        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            targets.RemoveAll(t => t.target == targetTransform);
        }

        void LateUpdate()
        {
            var live = targets.Where(t => t.target != null).ToList();
            if (live.Count == 0) return;
            var half = GetComponent<Camera>().halfView;
            var position = transform.position;
            if (FollowHorizontal)
                position.x = live.Sum(t => (t.target.position.x + t.offset.x) * t.influenceH) / live.Sum(t => t.influenceH) + OffsetX * half.x;
            if (FollowVertical)
                position.y = live.Sum(t => (t.target.position.y + t.offset.y) * t.influenceV) / live.Sum(t => t.influenceV) + OffsetY * half.y;

            var boundaries = GetComponent<ProCamera2DNumericBoundaries>();
            if (boundaries != null && boundaries.enabled)
            {
                if (boundaries.UseRightBoundary) position.x = Math.Min(position.x, boundaries.RightBoundary - half.x);
                if (boundaries.UseLeftBoundary) position.x = Math.Max(position.x, boundaries.LeftBoundary + half.x);
                if (boundaries.UseBottomBoundary) position.y = Math.Max(position.y, boundaries.BottomBoundary + half.y);
            }
            transform.position = position;
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public bool UseLeftBoundary;
        public bool UseRightBoundary;
        public bool UseBottomBoundary;
        public float LeftBoundary;
        public float RightBoundary;
        public float BottomBoundary;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        internal static ProCamera2DShake instance;
        public static ProCamera2DShake Instance => instance != null ? instance : instance = FindObjectOfType<ProCamera2DShake>();

        public readonly List<string> shaken = new List<string>();
        /// <summary>
        /// Nothing moves in this stub, unlike ProCamera2D, which shakes the camera by the preset.
        /// </summary>
        public void Shake(string presetName) => shaken.Add(presetName);
    }
}
