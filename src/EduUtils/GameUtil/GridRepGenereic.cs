/*
 * Stores a grid as an array of row objects, each holding its cells in elements. Callers can index
 * it as grid[row][column] and enumerate cells row by row. The neighbour helpers find a cell by
 * reference and step one row or column from it. They return null at an edge, for a null cell, or
 * for a cell that is not in the grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A grid of cells in rows; row index grows downwards, column index to the right.
    /// </summary>
    public class GridRepGenereic<T, A> : MonoBehaviour, IEnumerable<T> where T : class where A : MultiDimensionalArray<T>
    {
        public A[] rows;

        public int Length
        {
            get { return rows.Length; }
        }

        public A this[int index]
        {
            get { return rows[index]; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (A row in rows)
                foreach (T cell in row.elements)
                    yield return cell;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public T getAbove(T cell) { return neighbour(cell, -1, 0); }
        public T getBelow(T cell) { return neighbour(cell, 1, 0); }
        public T getToLeft(T cell) { return neighbour(cell, 0, -1); }
        public T getToRight(T cell) { return neighbour(cell, 0, 1); }

        public bool hasAbove(T cell) { return getAbove(cell) != null; }
        public bool hasBelow(T cell) { return getBelow(cell) != null; }
        public bool hasToLeft(T cell) { return getToLeft(cell) != null; }
        public bool hasToRight(T cell) { return getToRight(cell) != null; }

        /// <summary>
        /// Scans rows from the top for the cell, so if one object appears twice the first match
        /// decides. Rows may differ in length, so the bounds check uses the target row's own
        /// length. For example, in a 3x3 grid getToRight of rows[1].elements[2] gives column 3,
        /// which is out of range, so it returns null.
        /// </summary>
        private T neighbour(T cell, int rowStep, int columnStep)
        {
            if (cell == null)
                return null;
            for (int r = 0; r < rows.Length; r++)
            {
                int c = System.Array.IndexOf(rows[r].elements, cell);
                if (c < 0)
                    continue;
                r += rowStep;
                c += columnStep;
                if (r < 0 || r >= rows.Length || c < 0 || c >= rows[r].elements.Length)
                    return null;
                return rows[r].elements[c];
            }
            return null;
        }
    }
}
