/*
 * Makes twelve candy prefabs of types 1 to 12 under the inactive prefabs holder, each with a
 * collider and an inactive explosion child whose Animator is disabled, and gives them to the
 * generator. Then it clones one of each onto the board in a 4 by 3 layout.
 */
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>The crush board's generator with its twelve candy prefabs, and a board filled with one piece of each type.</summary>
    public static class CrushScene
    {
        public static void Build()
        {
            Kit.Camera();
            Transform prefabs = Kit.Prefabs();
            var candies = new CrushCandyElement[12];
            // t starts at 1 so types run 1..12 while array slots run 0..11.
            for (int t = 1; t <= candies.Length; t++)
            {
                GameObject candy = Kit.Sprite("candy" + t, prefabs);
                Kit.Box(candy);
                AiurelCrushElement element = candy.AddComponent<AiurelCrushElement>();
                element.type = t;
                element.explosionObject = Kit.Obj("explosion", candy.transform, 0, 0, false);
                element.explosionAnimation = element.explosionObject.AddComponent<Animator>();
                element.explosionAnimation.enabled = false;
                candies[t - 1] = element;
            }
            Kit.Obj("generator").AddComponent<AiurelCandyGenerator>().candiePrefabs = candies;

            Transform board = Kit.Obj("board").transform;
            foreach (CrushCandyElement candy in candies)
            {
                int i = candy.type - 1;
                CrushCandyElement piece = Object.Instantiate(candy);
                piece.name = "piece" + candy.type;
                // Passing false keeps the local values, so the position set next is relative to
                // the board.
                piece.transform.SetParent(board, false);
                // Four per row, 2 apart: i = 0 gives (-3, 2), i = 3 gives (3, 2), i = 4 gives (-3,
                // 0) and i = 11 gives (3, -2).
                piece.transform.localPosition = new Vector3(-3 + i % 4 * 2, 2 - i / 4 * 2, 0);
            }
        }
    }
}
