/*
 * Builds two 6 by 6 letter grids and four book pictures. Each grid is filled with letters from a
 * fixed formula, then its four words are written over them at their start cell and direction. Each
 * cell has off and on sprites that each hold a sequence of all 28 letter sprites, and only off is
 * set to the cell's letter. Each book picture holds one part per grid, named after that grid's
 * word.
 */
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>Two 6x6 letter grids (one is chosen) and four book pictures naming the words to form.</summary>
    public static class RebusLitereScene
    {
        /// <summary>Per grid, the four words (Ă and Ț are the letter sprites AA and TA), first cell and direction.</summary>
        public static readonly (string word, int row, int col, bool down)[][] Words =
        {
            new[] { ("CARTE", 0, 0, false), ("BĂIAT", 1, 0, true), ("MINGE", 1, 5, true), ("SOARE", 5, 1, false) },
            new[] { ("FLOARE", 0, 0, false), ("LEBĂDĂ", 0, 1, true), ("URSUL", 1, 2, true), ("CĂȚEL", 1, 4, true) },
        };

        /// <summary>
        /// 28 letter names; AA and TA follow A and T, so a letter's index is not its offset from
        /// 'A' ("B" is 2).
        /// </summary>
        static readonly string[] Abc = "A AA B C D E F G H I J K L M N O P Q R S T TA U V W X Y Z".Split(' ');
        const int Size = 6;

        public static void Build()
        {
            Kit.Camera();

            RebusLitere game = Kit.Obj("RebusLitere").AddComponent<RebusLitere>();
            game.lifeHud = Kit.Lives(3, -6, 4.5f);
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.clickFX = Kit.Clip("click", 0.1f);
            game.goodEffectPrefab = Kit.Effect("goodEffect", Kit.Prefabs(), "sparks");
            game.letterBackgroundColor = new Color(0.6f, 0.9f, 0.6f, 1);
            game.letterColor = new Color(0.1f, 0.4f, 0.1f, 1);

            // One grid per row of Words.
            game.grids = new GridRep[Words.Length];
            for (int g = 0; g < Words.Length; g++)
                game.grids[g] = Grid(g);

            game.bookImages = new ObjectSequence[4];
            game.bookImageParts = new MultiDimensionalSpriteArray[4];
            for (int i = 0; i < 4; i++)
            {
                // Books sit in a 2 by 2 block: i = 0 at (2.5, 1.4), 1 at (5.1, 1.4), 2 at (2.5,
                // -1.4) and 3 at (5.1, -1.4).
                GameObject book = Kit.Obj("book" + i, null, 2.5f + i % 2 * 2.6f, 1.4f - i / 2 * 2.8f);
                Kit.Sprite("background", book.transform);
                GameObject pictures = Kit.Button("pictures", book.transform, 0, 0, 2.2f, 2.2f);
                var parts = new ObjectSequence[4];
                for (int p = 0; p < 4; p++)
                {
                    // Picture p gets one state per grid from word p; p = 1 gives "BAIAT_part" and
                    // "LEBADA_part".
                    Transform picture = Kit.Sprite("picture" + p, pictures.transform).transform;
                    // One part a grid: the sprite's name starts with the word the picture stands for.
                    parts[p] = Kit.Seq("part", picture, 0, 0, Words.Select(w => Plain(w[p].word) + "_part").ToArray());
                }
                game.bookImages[i] = pictures.AddComponent<ObjectSequence>();
                game.bookImageParts[i] = new MultiDimensionalSpriteArray { elements = parts };
            }
        }

        public static string Plain(string word)
        {
            // "CĂȚEL" becomes "CATEL".
            return word.Replace('Ă', 'A').Replace('Ț', 'T');
        }

        static GridRep Grid(int g)
        {
            var letters = new string[Size, Size];
            var uses = new int[Size, Size];
            for (int r = 0; r < Size; r++)
                for (int c = 0; c < Size; c++)
                    letters[r, c] = ((char)('A' + (r * 11 + c * 7 + g * 5) % 26)).ToString();
            // down means rows grow and the column stays fixed; otherwise columns grow.
            foreach (var (word, row, col, down) in Words[g])
                for (int k = 0; k < word.Length; k++)
                {
                    int r = down ? row + k : row, c = down ? col : col + k;
                    // Ă and Ț become the Abc names AA and TA so IndexOf below finds them.
                    letters[r, c] = word[k] == 'Ă' ? "AA" : word[k] == 'Ț' ? "TA" : word[k].ToString();
                    // A count above 1 marks a cell shared by two words, such as grid 0 (5, 5),
                    // where SOARE and MINGE both end in E.
                    uses[r, c]++;
                }

            // Inactive until putQ picks it.
            GameObject grid = Kit.Obj("grid" + g, null, -3, 0, false);
            GridRep rep = grid.AddComponent<GridRep>();
            rep.rows = new GameObjectArray[Size];
            for (int r = 0; r < Size; r++)
            {
                rep.rows[r] = new GameObjectArray(Size);
                for (int c = 0; c < Size; c++)
                {
                    // Cells are 1 apart, from -2.5 to 2.5 in local x, with row 0 at the top.
                    GameObject cell = Kit.Obj("r" + r + "c" + c, grid.transform, c - 2.5f, 2.5f - r);
                    Kit.Box(cell, 0.95f, 0.95f);
                    foreach (string state in new[] { "off", "on" })
                    {
                        ObjectSequence letter = Kit.Seq("letter", Kit.Sprite(state, cell.transform).transform, 0, 0, Abc);
                        if (state == "off")
                            letter.setCurrentChildIndex(System.Array.IndexOf(Abc, letters[r, c]));
                    }
                    // A cell shared by two words stays readable once the first is found.
                    cell.AddComponent<LetterController>().dontChangeReadProperty = uses[r, c] > 1;
                    // Added after the off and on children exist, so its children are off, then on.
                    cell.AddComponent<ObjectSequence>();
                    rep.rows[r].elements[c] = cell;
                }
            }
            return rep;
        }
    }
}
