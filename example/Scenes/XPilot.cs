/*
 * Builds the XPilot scene: a camera, a prefab holder with one shared effect, an XPilotLevelManager
 * with lives and sounds, and two XPilot levels under the holder. Level turns a map string into a
 * GridRep of cell sequences and places the bomb on the S cell. It also sets the level's
 * out-of-grid limits, sequence indices and used-cell colour. It then makes four number buttons and
 * four arrow buttons, each a sequence showing its own state, and three inactive command slots that
 * pair a number sequence with an arrow sequence.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>The level manager, lives and two grid levels (inactive prefabs) with number buttons number1..4, arrow buttons arrow_up/right/down/left and three command slots.</summary>
    public static class XPilotScene
    {
        static readonly string[] Digits = { "1", "2", "3", "4" };
        static readonly string[] Arrows = { "1_arrow_up", "1_arrow_right", "1_arrow_down", "1_arrow_left" };

        public static void Build()
        {
            Kit.Camera();
            Transform prefabs = Kit.Prefabs();
            ParticleSystemCleaner cleaner = Kit.Effect("bombEffect", prefabs, "explosion", 0.5f);

            XPilotLevelManager manager = Kit.Obj("XPilotLevelManager").AddComponent<XPilotLevelManager>();
            manager.lifeHud = Kit.Lives(3, -6, 4.3f);
            manager.clickFX = Kit.Clip("click", 0.1f);
            manager.goodFX = Kit.Clip("good");
            manager.badFX = Kit.Clip("bad");
            manager.bamfFX = Kit.Clip("bamf");
            // Rows of cells: . empty, S empty with the bomb, B block, F finish.
            manager.levels = new[]
            {
                Level("XPilotLevel1", prefabs, cleaner, "..... S.B.F ....."),
                Level("XPilotLevel2", prefabs, cleaner, ".B.. S..F ..B.")
            };
        }

        static XPilot Level(string name, Transform parent, ParticleSystemCleaner effect, string map)
        {
            GameObject level = Kit.Obj(name, parent, 0, 0, false);
            XPilot game = level.AddComponent<XPilot>();
            game.bombEffectPrefab = effect;
            game.outOfGridTop = 4.5f;
            game.outOfGridRight = 6.5f;
            game.outOfGridDown = -1.5f;
            game.outOfGridLeft = -6.5f;
            game.emptySequenceIndex = 0;
            game.finishSequenceIndex = 2;
            game.usedCellColor = new Color(0.6f, 1f, 0.6f);

            // Rows are split on single spaces and may differ in length; each character is one
            // cell, 1.2 apart, with row 0 at the top. Level 1's map gives three rows of five cells
            // with the bomb at row 1, column 0, and level 2 gives three rows of four.
            string[] rows = map.Split(' ');
            game.grid = Kit.Obj("grid", level.transform, -5, 2.5f).AddComponent<GridRep>();
            game.grid.rows = new GameObjectArray[rows.Length];
            for (int r = 0; r < rows.Length; r++)
            {
                game.grid.rows[r] = new GameObjectArray(rows[r].Length);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    ObjectSequence cell = Kit.Seq("cell_" + r + "_" + c, game.grid.transform, c * 1.2f, -r * 1.2f, "empty", "block", "finish");
                    // "BF".IndexOf returns -1 for any other character, so '.' and 'S' show index 0
                    // (empty), 'B' shows 1 (block) and 'F' shows 2 (finish). This matches
                    // emptySequenceIndex = 0 and finishSequenceIndex = 2.
                    cell.setCurrentChildIndex("BF".IndexOf(rows[r][c]) + 1);
                    Kit.Box(cell.gameObject, 0.8f, 0.8f);
                    game.grid.rows[r].elements[c] = cell.gameObject;
                    if (rows[r][c] == 'S')
                    {
                        // The bomb is a child of its cell. Its Rigidbody2D is kinematic, so
                        // physics forces and gravity do not move it and only script does. If a map
                        // had several S cells, game.bomb would keep the last one found.
                        GameObject bomb = Kit.Sprite("bomb", cell.transform, 0, 0, "Default", 5);
                        Kit.Box(bomb, 0.3f, 0.3f, true);
                        bomb.AddComponent<Rigidbody2D>().isKinematic = true;
                        game.bomb = bomb.transform;
                    }
                }
            }

            game.numbersToClick = new ObjectSequence[Digits.Length];
            game.arrowsToClick = new ObjectSequence[Arrows.Length];
            for (int i = 0; i < Digits.Length; i++)
            {
                // One loop serves both rows of buttons because Digits and Arrows both have four
                // entries, and button i shows state i. Substring(8) drops the eight characters of
                // "1_arrow_", so "1_arrow_up" names the button arrow_up.
                game.numbersToClick[i] = Button("number" + Digits[i], level.transform, -5 + i * 1.2f, -2.5f, Digits, i);
                game.arrowsToClick[i] = Button("arrow_" + Arrows[i].Substring(8), level.transform, -5 + i * 1.2f, -4, Arrows, i);
            }
            game.commandNumbers = new ObjectSequence[3];
            game.commandArrows = new ObjectSequence[3];
            for (int i = 0; i < 3; i++)
            {
                // Slot i sits at y = 2.5 - 1.2 * i (2.5, 1.3, 0.1), with its number at x = 3 and
                // its arrow at x = 4.2; both sequences start inactive.
                game.commandNumbers[i] = Kit.Seq("slot" + (i + 1) + "_number", level.transform, 3, 2.5f - i * 1.2f, Digits);
                game.commandArrows[i] = Kit.Seq("slot" + (i + 1) + "_arrow", level.transform, 4.2f, 2.5f - i * 1.2f, Arrows);
                game.commandNumbers[i].gameObject.SetActive(false);
                game.commandArrows[i].gameObject.SetActive(false);
            }
            return game;
        }

        static ObjectSequence Button(string name, Transform parent, float x, float y, string[] states, int shown)
        {
            ObjectSequence button = Kit.Seq(name, parent, x, y, states);
            button.setCurrentChildIndex(shown);
            Kit.Box(button.gameObject);
            return button;
        }
    }
}
