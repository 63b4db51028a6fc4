// Replacement for Rewired, the input package: players by id, with actions pressed and released by
// the host (the device's part), and the last vibration asked for.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();
    }

    public class PlayerHelper
    {
        readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

        public Player GetPlayer(int playerId)
        {
            if (!byId.TryGetValue(playerId, out var player)) byId[playerId] = player = new Player();
            return player;
        }

        internal void Reset() => byId.Clear();
    }

    public class Player
    {
        readonly Dictionary<string, int> pressedAtFrame = new Dictionary<string, int>();

        /// <summary>The last SetVibration: motor, level and duration.</summary>
        public (int motor, float level, float duration) vibration { get; private set; }

        /// <summary>The press begins with the next frame.</summary>
        public void Press(string actionName) => pressedAtFrame[actionName] = Time.frameCount + 1;
        public void Release(string actionName) => pressedAtFrame.Remove(actionName);

        public bool GetButton(string actionName) => pressedAtFrame.TryGetValue(actionName, out int frame) && frame <= Time.frameCount;
        public bool GetButtonDown(string actionName) => pressedAtFrame.TryGetValue(actionName, out int frame) && frame == Time.frameCount;
        public void SetVibration(int motorIndex, float motorLevel, float duration) => vibration = (motorIndex, motorLevel, duration);
    }
}
