/*
 * Fixes the generic grid and row types to GameObject cells, so scenes can add GridRep as a
 * component and fill it with GameObjectArray rows.
 */
using UnityEngine;

namespace EduUtils.GameUtil
{
    [System.Serializable]
    public class GameObjectArray : MultiDimensionalArray<GameObject>
    {
        public GameObjectArray(int size) : base(size)
        {
        }
    }

    public class GridRep : GridRepGenereic<GameObject, GameObjectArray>
    {
    }
}
