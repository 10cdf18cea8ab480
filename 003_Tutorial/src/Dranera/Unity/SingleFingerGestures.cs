/*
 * Turns FingerGestures' finger-down and finger-up callbacks into three one-finger events. A count
 * of fingers down decides what fires: Pressed only when the first finger lands, Released only when
 * the last one lifts, and Tap right after Released when the gesture stayed single-finger, short
 * and close to where it began. Subscription follows OnEnable and OnDisable, and disabling resets
 * the count and the tap flag.
 */
using System;
using UnityEngine;

namespace Dranera.Unity
{
    /// <summary>
    /// One-finger gestures over FingerGestures: the finger pressed, released, and a tap (a short
    /// press that neither moved far nor met a second finger).
    /// </summary>
    public sealed class SingleFingerGestures : LazyPersistentSingleton<SingleFingerGestures>
    {
        private const float TAP_MAX_DURATION = 0.5f;
        private const float TAP_MAX_DISTANCE = 20f;

        private int fingersDown;
        private bool isTapPossible;
        private Vector2 pressPosition;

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
            fingersDown = 0;
            isTapPossible = false;
        }

        private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
        {
            fingersDown++;
            // Only the first finger starts a gesture; any later finger rules out a tap until every
            // finger is up.
            if (fingersDown == 1)
            {
                isTapPossible = true;
                pressPosition = fingerPos;
                Raise(Pressed, fingerPos);
            }
            else
            {
                isTapPossible = false;
            }
        }

        private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
        {
            // Clamped at zero because a finger-up can arrive for a finger pressed before a disable
            // reset the count.
            fingersDown = Mathf.Max(0, fingersDown - 1);
            if (fingersDown > 0)
            {
                return;
            }

            Raise(Released, fingerPos);
            // Example: held 0.3 s and ended 15 units from the press gives a tap, while held 0.6 s
            // or moved 25 units does not.
            bool isTap = isTapPossible && timeHeldDown <= TAP_MAX_DURATION
                         && (fingerPos - pressPosition).magnitude <= TAP_MAX_DISTANCE;
            isTapPossible = false;
            if (isTap)
            {
                Raise(Tap, fingerPos);
            }
        }

        private static void Raise(Action<Vector2> handler, Vector2 position)
        {
            if (handler != null)
            {
                handler(position);
            }
        }
    }
}
