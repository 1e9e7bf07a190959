/*
 * Builds the swap puzzle scene: a camera, a SwapPuzzle object with lives and sounds, one 3x3
 * picture grid per theme, six side slot positions, a send button, a corner target and a reload
 * button. Themes and Pictures are parallel arrays: grid g is named Themes[g] and takes its nine
 * picture names from Pictures[g] in row-major order.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>Three 3x3 picture grids (inactive until drawn), six side slots, send, the corner the pictures fly to, lives and reload.</summary>
    public static class SwapPuzzleScene
    {
        static readonly string[] Themes = { "animals", "fruits", "toys" };
        static readonly string[][] Pictures =
        {
            new[] { "cat", "dog", "cow", "horse", "sheep", "pig", "duck", "goat", "rabbit" },
            new[] { "apple", "pear", "plum", "cherry", "grape", "lemon", "orange", "peach", "melon" },
            new[] { "ball", "doll", "kite", "drum", "car", "train", "boat", "robot", "yoyo" }
        };

        public static void Build()
        {
            Kit.Camera();
            SwapPuzzle game = Kit.Obj("SwapPuzzle").AddComponent<SwapPuzzle>();
            game.lifeHud = Kit.Lives(3, -6, 4.5f);
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.clickFX = Kit.Clip("click", 0.1f);

            game.grids = new GridRep[Themes.Length];
            for (int g = 0; g < Themes.Length; g++)
            {
                GameObject grid = Kit.Obj(Themes[g], null, -2, 0.5f, false);
                GridRep rep = grid.AddComponent<GridRep>();
                rep.rows = new GameObjectArray[3];
                for (int r = 0; r < 3; r++)
                {
                    rep.rows[r] = new GameObjectArray(3);
                    for (int c = 0; c < 3; c++)
                    {
                        // The index r * 3 + c reads the names row by row, and cells are 1.5 apart
                        // around the grid's centre. Column 0 is at x = -1.5, and row 0 at y = 1.5
                        // is the top row; row r is stored in rows[r].
                        ObjectSequence picture = Kit.Seq(Pictures[g][r * 3 + c], grid.transform, (c - 1) * 1.5f, (1 - r) * 1.5f, "image");
                        Kit.Box(picture.gameObject, 1.25f, 1.25f);
                        picture.gameObject.AddComponent<PictureController>();
                        rep.rows[r].elements[c] = picture.gameObject;
                    }
                }
                game.grids[g] = rep;
            }

            Transform side = Kit.Obj("sideSlots").transform;
            game.goodPicturePositions = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                // Slots form two columns of three. Even i sits at x = 3.5 and odd i at 5, and i /
                // 2 picks the row, so slots 0 and 1 are at y = 2, 2 and 3 at 0.5, and 4 and 5 at
                // -1.
                game.goodPicturePositions[i] = Kit.Obj("slot" + i, side, 3.5f + i % 2 * 1.5f, 2 - i / 2 * 1.5f).transform;
            }

            game.sendButton = Kit.Button("send", null, 0, -3, 2, 1);
            game.rightDownCorner = Kit.Obj("rightDownCorner", null, 6, -4.5f).transform;
            Kit.Button("reload", null, 5.5f, 4.25f).AddComponent<PuzzleReloadButton>();
        }
    }
}
