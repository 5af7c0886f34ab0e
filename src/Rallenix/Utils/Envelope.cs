/*
 * Follows the level of a signal one sample at a time: rising toward a louder input at the attack
 * time, falling toward a quieter one at the release time. Both times are in seconds and act at
 * Settings.SampleRate.
 */
using System;

namespace Rallenix.Utils
{
    [Serializable]
    public class Envelope
    {
        public float Attack;
        public float Release;
        private float envelope;

        public Envelope(float attack, float release)
        {
            Attack = attack;
            Release = release;
        }

        /// <summary>
        /// Moves the envelope toward input by 1 - exp(-1 / (time * SampleRate)), so after one time
        /// constant it has covered about 63% of a step. A time of 0 follows the input at once.
        /// </summary>
        public float ProcessSample(float input)
        {
            float time = input > envelope ? Attack : Release;
            float coef = (float)Math.Exp(-1.0 / (time * Settings.SampleRate));
            envelope = input + coef * (envelope - input);
            return envelope;
        }
    }
}
