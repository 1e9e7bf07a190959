/*
 * Names a tile's partner; TileMahjong.Start styles both tiles of a pair identically.
 */
using UnityEngine;

public class TilePair : MonoBehaviour
{
    public TileController tilePair;
}
