using UnityEngine;

namespace EduUtils.Common
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Turns the transform about z so that its right side points at the target.
        /// </summary>
        public static void LookAt2D(this Transform t, Vector3 target)
        {
            Vector3 angles = t.eulerAngles;
            angles.z = Mathf.Atan2(target.y - t.position.y, target.x - t.position.x) * Mathf.Rad2Deg;
            t.eulerAngles = angles;
        }
    }
}
