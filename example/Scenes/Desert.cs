/*
 * Gives DesertController six clickable items, three on each shelf, plus the left shelf transform
 * and its three items as a separate array. Each item has a star child and a planet child, both
 * hidden.
 */
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>Two shelves of desert items; each item holds a hidden star (child 0) and planet (child 1).</summary>
    public static class DesertScene
    {
        public static void Build()
        {
            Kit.Camera();
            DesertController desert = Kit.Obj("desert").AddComponent<DesertController>();
            desert.leftShelfTransform = Kit.Sprite("leftShelf", null, -4, 0).transform;
            Transform rightShelf = Kit.Sprite("rightShelf", null, 4, 0).transform;
            string[] names = { "cactus", "camel", "pyramid", "palm", "oasis", "scorpion" };
            desert.items = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Items 0..2 go on the left shelf and 3..5 on the right; i % 3 puts each shelf's
                // items at y 2, 0 and -2.
                GameObject item = Kit.Button(names[i], i < 3 ? desert.leftShelfTransform : rightShelf, 0, 2 - i % 3 * 2);
                Kit.Sprite("star", item.transform, 0, 0.6f).SetActive(false);
                Kit.Sprite("planet", item.transform, 0, 0.6f).SetActive(false);
                desert.items[i] = item;
            }
            // These are the same objects as items 0..2, not copies.
            desert.leftShelfItems = new[] { desert.items[0], desert.items[1], desert.items[2] };
        }
    }
}
