/*
 * Wraps a fixed-size array so a grid can be serialized as an array of these rows. The indexer is
 * read-only, so cells are set through elements.
 */
namespace EduUtils.GameUtil
{
    /// <summary>
    /// One row of a grid.
    /// </summary>
    [System.Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get { return elements[index]; }
        }
    }
}
