/*
 * Wraps an inspector-set array of ObjectSequence so it can be indexed like a list of sequences.
 */
namespace EduUtils.Visual
{
    [System.Serializable]
    public class MultiDimensionalSpriteArray
    {
        public ObjectSequence[] elements;

        public ObjectSequence this[int index]
        {
            get { return elements[index]; }
        }
    }
}
