/*
 * Tile grid position, layer, clickability and matching symbol value.
 */
using UnityEngine;

public class TileController : MonoBehaviour
{
    public bool clickable = true;
    public int x;
    public int y;
    public int layer;
    [ReadOnly]
    public int symbol;
}
