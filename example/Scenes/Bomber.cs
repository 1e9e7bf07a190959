/*
 * Builds the bomber scene: a camera, an inactive prefabs holder with the human, the enemy, the
 * bomb and two level grids, and the SCRIPT object. The SCRIPT object's BomberGameManager receives
 * the lives HUD, four sound clips and the levels. Each level comes from five strings, one per row,
 * where each letter picks a pad type. The human is set on the top-left pad and the enemy on the
 * given cell. Characters and the bomb are made before the levels because Level stores the
 * character components on its pads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>
    /// SCRIPT (BomberGameManager), the lives and two 5x5 level prefabs of pads pad_ROW_COL under row_ROW.
    /// Map letters: o open, g green, G gray, * open good pad. The human spawns on [0][0].
    /// </summary>
    public static class BomberScene
    {
        /// <summary>
        /// Distance in world units between neighbouring pad centres.
        /// </summary>
        const float Step = 1.8f;

        public static void Build()
        {
            Kit.Camera();
            Transform prefabs = Kit.Prefabs();
            // The human is given move speed 0.5 and the enemy 2.
            HumanBomber human = Character<HumanBomber>("human", prefabs, 0.5f);
            human.bombPrefab = Bomb(prefabs);
            BomberEnemy enemy = Character<BomberEnemy>("enemy", prefabs, 2f);

            BomberGameManager game = Kit.Obj("SCRIPT").AddComponent<BomberGameManager>();
            // Three life icons, starting at (-6, 4.5).
            game.lifeHUD = Kit.Lives(3, -6, 4.5f);
            game.putBombFX = Kit.Clip("putBomb");
            game.explodeFX = Kit.Clip("explode", 1f);
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            // The enemy starts at row 0, column 3 in level1 and at row 4, column 4 in level2.
            game.levels = new[]
            {
                Level("level1", prefabs, human, enemy, 0, 3, "ooooG", "oGgGG", "oo*Gg", "gGGgG", "gGgGG"),
                Level("level2", prefabs, human, enemy, 4, 4, "oo*Gg", "gGgGg", "GgGgG", "gGgGo", "GgGoo"),
            };
        }

        static PadGrid Level(string name, Transform parent, HumanBomber human, BomberEnemy enemy, int enemyRow, int enemyCol, params string[] map)
        {
            // Each level is inactive and parented to the prefabs holder.
            GameObject level = Kit.Obj(name, parent, 0, 0, false);
            PadGrid grid = level.AddComponent<PadGrid>();
            grid.rows = new MDPadArray[map.Length];
            var good = new List<BomberPad>();
            for (int r = 0; r < map.Length; r++)
            {
                Transform row = Kit.Obj("row_" + r, level.transform).transform;
                grid.rows[r] = new MDPadArray(map[r].Length);
                for (int c = 0; c < map[r].Length; c++)
                {
                    // Column 2 and row 2 sit at the origin. With Step 1.8, column 0 is at x -3.6,
                    // column 4 at 3.6, and row 0 is the top at y 3.6.
                    GameObject go = Kit.Obj("pad_" + r + "_" + c, row, (c - 2) * Step, (2 - r) * Step);
                    BomberPad pad = go.AddComponent<BomberPad>();
                    // The sprite sequence's children are gray, green and open, in that order.
                    pad.padSprite = Kit.Seq("sprite", go.transform, 0, 0, "gray", "green", "open");
                    char k = map[r][c];
                    // 'G' gives Gray and 'g' gives Green; 'o', '*' and any other letter give Open.
                    // A '*' pad is also added to the good pads list.
                    pad.padType = k == 'G' ? BomberPad.PadType.Gray : k == 'g' ? BomberPad.PadType.Green : BomberPad.PadType.Open;
                    if (k == '*')
                        good.Add(pad);
                    grid.rows[r].elements[c] = pad;
                }
            }
            // Row 0, column 0 is the top-left pad.
            grid[0][0].spawnHere = human;
            grid[enemyRow][enemyCol].spawnHere = enemy;
            grid.goodPads = good.ToArray();
            return grid;
        }

        /// <summary>A character prefab: one animator object a facing, and the dead sprite (hidden).</summary>
        static T Character<T>(string name, Transform parent, float moveSpeed) where T : BomberCharacter
        {
            GameObject go = Kit.Obj(name, parent);
            var states = new Animator[4];
            string[] facings = { "front", "back", "left", "right" };
            for (int i = 0; i < 4; i++)
                states[i] = Kit.Sprite(facings[i], go.transform, 0, 0, "Default", 2).AddComponent<Animator>();
            GameObject dead = Kit.Sprite("dead", go.transform, 0, 0, "Default", 2);
            // The dead sprite starts hidden.
            dead.SetActive(false);
            T chr = go.AddComponent<T>();
            chr.frontState = states[0];
            chr.backState = states[1];
            chr.leftState = states[2];
            chr.rightState = states[3];
            chr.dead = dead;
            chr.moveSpeed = moveSpeed;
            return chr;
        }

        /// <summary>The bomb prefab: its sprite, the explosion and four flame throwers (hidden until it explodes).</summary>
        static BomberBomb Bomb(Transform parent)
        {
            GameObject go = Kit.Obj("bomb", parent);
            BomberBomb bomb = go.AddComponent<BomberBomb>();
            bomb.bombSprite = Kit.Sprite("sprite", go.transform, 0, 0, "Default", 1);
            // Rotations are about z: up 90, down -90, left 180. The explosion and flameRight both
            // use 0.
            bomb.explosionEmitter = Flame("explosion", go.transform, 0);
            bomb.flameUp = Flame("flameUp", go.transform, 90);
            bomb.flameDown = Flame("flameDown", go.transform, -90);
            bomb.flameLeft = Flame("flameLeft", go.transform, 180);
            bomb.flameRight = Flame("flameRight", go.transform, 0);
            return bomb;
        }

        static ParticleSystem Flame(string name, Transform parent, float angle)
        {
            ParticleSystem ps = Kit.Particles(name, parent, 1f);
            ps.transform.localRotation = Quaternion.Euler(0, 0, angle);
            // Each flame starts inactive.
            ps.gameObject.SetActive(false);
            return ps;
        }
    }
}
