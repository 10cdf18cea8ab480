// Stand-in for Master Audio: a volume level that can fade to a target over time.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// A level that moves linearly to its target over the fade's seconds of real time, read when asked.
    /// </summary>
    internal sealed class FadingLevel
    {
        private float from;
        private float to;
        private float startTime;
        private float duration;

        public FadingLevel(float value)
        {
            from = value;
            to = value;
        }

        public float Value
        {
            get
            {
                float elapsed = Time.realtimeSinceStartup - startTime;
                return duration <= 0f || elapsed >= duration ? to : Mathf.Lerp(from, to, elapsed / duration);
            }

            set
            {
                from = value;
                to = value;
                duration = 0f;
            }
        }

        public void FadeTo(float target, float seconds)
        {
            from = Value;
            to = target;
            startTime = Time.realtimeSinceStartup;
            duration = seconds;
        }
    }
}
