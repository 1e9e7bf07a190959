using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Move durations from distances: baseTime seconds per world unit, scaled by speed.
    /// </summary>
    public class TimeCalculator
    {
        private readonly float baseTime;
        private readonly float speed;

        public TimeCalculator(float baseTime, float speed)
        {
            this.baseTime = baseTime;
            this.speed = speed;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) * baseTime * speed;
        }
    }
}
