// Replacement for Lean Touch: the static finger events the game listens to, raised from one
// simulated finger that the host presses, moves each frame and releases. As Lean Touch's own Update
// does, each event is raised in the next frame, after that frame's Start calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 ScreenDelta;
        internal bool mMoved;
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerUp;
        public static event Action<LeanFinger> OnFingerTap;
        /// <summary>Each frame while a finger is down.</summary>
        public static event Action<List<LeanFinger>> OnGesture;
        /// <summary>Each frame the finger moves, with that frame's screen delta.</summary>
        public static event Action<Vector2> OnDrag;

        /// <summary>Whether the finger is over UI; the host sets it.</summary>
        public static bool GuiInUse { get; set; }

        static LeanFinger sFinger;

        public static void Press() => EngineHost.Touches.Enqueue(() =>
        {
            sFinger = new LeanFinger();
            OnFingerDown?.Invoke(sFinger);
        });

        /// <summary>One frame of the held finger, moved by delta.</summary>
        public static void Move(Vector2 delta) => EngineHost.Touches.Enqueue(() =>
        {
            sFinger.ScreenDelta = delta;
            bool moved = delta.x != 0 || delta.y != 0;
            sFinger.mMoved |= moved;
            OnGesture?.Invoke(new List<LeanFinger> { sFinger });
            if (moved) OnDrag?.Invoke(delta);
        });

        /// <summary>A finger lifted without moving is a tap.</summary>
        public static void Release() => EngineHost.Touches.Enqueue(() =>
        {
            var finger = sFinger;
            sFinger = null;
            OnFingerUp?.Invoke(finger);
            if (!finger.mMoved) OnFingerTap?.Invoke(finger);
        });
    }
}
