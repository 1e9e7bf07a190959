/*
 * Holds a pair of integer grid coordinates as a serializable value type.
 */
namespace EduUtils.GameUtil
{
    [System.Serializable]
    public struct GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
