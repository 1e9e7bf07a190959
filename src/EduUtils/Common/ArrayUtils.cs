/*
 * Holds a generic helper that shuffles an array in place using Unity's random generator.
 */
namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        /// <summary>
        /// Shuffles the array in place (Fisher-Yates).
        /// </summary>
        public static void randomize<T>(ref T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                // Range with int arguments excludes its maximum, so i + 1 lets j equal i, and an
                // element may stay where it is.
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = array[i];
                array[i] = array[j];
                array[j] = swap;
            }
        }
    }
}
