using System;
using UnityEngine;

namespace Dranera.Unity
{
    /// <summary>
    /// The gestures of one finger, read from FingerGestures: the first finger pressed and released,
    /// and a tap when it is released soon and near where it came down. A press with a second finger
    /// down at the same time is no tap.
    /// </summary>
    public sealed class SingleFingerGestures : LazyPersistentSingleton<SingleFingerGestures>
    {
        private const int FIRST_FINGER_INDEX = 0;

        /// <summary>
        /// The longest hold, in seconds, that still counts as a tap.
        /// </summary>
        private const float TAP_MAX_DURATION = 0.5f;

        /// <summary>
        /// The farthest move, in pixels, that still counts as a tap.
        /// </summary>
        private const float TAP_MAX_DISTANCE = 20f;

        private Vector2 pressPosition;
        private bool isOtherFingerDown;

        public event Action<Vector2> Pressed;
        public event Action<Vector2> Released;
        public event Action<Vector2> Tap;

        private void OnEnable()
        {
            FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
            FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        }

        private void OnDisable()
        {
            FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
            FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        }

        private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
        {
            if (fingerIndex == FIRST_FINGER_INDEX)
            {
                pressPosition = fingerPos;
                isOtherFingerDown = false;
                Raise(Pressed, fingerPos);
            }
            else
            {
                isOtherFingerDown = true;
            }
        }

        private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
        {
            if (fingerIndex != FIRST_FINGER_INDEX)
            {
                return;
            }

            Raise(Released, fingerPos);

            bool isTap = !isOtherFingerDown
                && timeHeldDown <= TAP_MAX_DURATION
                && Vector2.Distance(pressPosition, fingerPos) <= TAP_MAX_DISTANCE;

            if (isTap)
            {
                Raise(Tap, fingerPos);
            }
        }

        private static void Raise(Action<Vector2> handler, Vector2 fingerPos)
        {
            if (handler != null)
            {
                handler(fingerPos);
            }
        }
    }
}
