/*
 * Builds the tile mahjong scene: a camera, a prefab holder with one shared effect, a
 * TileMahjongLevelManager with lives and sounds, and two TileMahjong levels under the holder.
 * Level first builds two offset GridRep layers of empty cells, then reads its pair string to place
 * tiles on those cells. Tile creates each tile with its child sequences, records it in its layer's
 * list and returns its TileController. Level links each pair and fills the game's per-layer arrays
 * from those lists. A lower tile starts clickable only when no upper tile has the same row and
 * column.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>The level manager, lives and two two-layer tile levels (inactive prefabs); tiles are named tileLRC (layer, row, column).</summary>
    public static class TileMahjongScene
    {
        static readonly string[] Symbols = { "cat", "dog", "fish", "bird" };
        static readonly string[] Words = { "sun", "moon", "tree", "house" };
        static readonly string[] Decorations = { "deco0", "deco1", "deco2" };

        public static void Build()
        {
            Kit.Camera();
            Transform prefabs = Kit.Prefabs();
            ParticleSystemCleaner cleaner = Kit.Effect("goodEffect", prefabs, "sparkles", 0.5f);

            TileMahjongLevelManager manager = Kit.Obj("TileMahjongLevelManager").AddComponent<TileMahjongLevelManager>();
            manager.lifeHUD = Kit.Lives(3, -6, 4.3f);
            manager.goodFX = Kit.Clip("good");
            manager.badFX = Kit.Clip("bad");
            manager.clickFX = Kit.Clip("click", 0.1f);
            // Each pair is "holder:partner", each tile "layer row column".
            manager.levels = new[]
            {
                Level("TileMahjongLevel1", prefabs, cleaner, 2, 2, "100:001 111:010 000:011"),
                Level("TileMahjongLevel2", prefabs, cleaner, 2, 3, "101:000 111:012 001:010 011:002")
            };
        }

        static TileMahjong Level(string name, Transform parent, ParticleSystemCleaner effect, int rows, int cols, string pairs)
        {
            GameObject level = Kit.Obj(name, parent, 0, 0, false);
            TileMahjong game = level.AddComponent<TileMahjong>();
            game.goodEffectPrefab = effect;
            // left centres the columns on x = 0 with 1.6 between cells. With 2 columns left is
            // -0.8, giving cells at -0.8 and 0.8; with 3 it is -1.6, giving -1.6, 0 and 1.6.
            // layer1 is shifted 0.15 right and up.
            float left = -0.8f * (cols - 1);
            GridRep[] grids = { Layer("layer0", level.transform, left, 1, rows, cols), Layer("layer1", level.transform, left + 0.15f, 1.15f, rows, cols) };
            game.gridLayer0 = grids[0];
            game.gridLayer1 = grids[1];
            Transform tiles = Kit.Obj("tiles", level.transform).transform;
            var layers = new[] { new List<TileController>(), new List<TileController>() };
            // Each space-separated entry must be seven characters long, a code, one separator and
            // a code. For example, "100:001" puts the holder at layer 1 row 0 column 0 and its
            // partner at layer 0 row 0 column 1. Only the holder's TilePair is set, and it points
            // at the partner.
            foreach (string pair in pairs.Split(' '))
            {
                TileController holder = Tile(pair.Substring(0, 3), grids, tiles, layers);
                holder.GetComponent<TilePair>().tilePair = Tile(pair.Substring(4, 3), grids, tiles, layers);
            }
            foreach (TileController lower in layers[0])
            {
                lower.clickable = !layers[1].Any(t => t.x == lower.x && t.y == lower.y);
            }
            // The three layer 0 arrays (controllers, objects, sequences) share the order in which
            // tiles were created, and so do the three layer 1 arrays.
            game.tileLayer0Controllers = layers[0].ToArray();
            game.tiles0 = layers[0].Select(t => t.gameObject).ToArray();
            game.tileLayer0Sequences = layers[0].Select(t => t.GetComponent<ObjectSequence>()).ToArray();
            game.tileLayer1Controllers = layers[1].ToArray();
            game.tiles1 = layers[1].Select(t => t.gameObject).ToArray();
            game.tileLayer1Sequences = layers[1].Select(t => t.GetComponent<ObjectSequence>()).ToArray();
            return game;
        }

        static GridRep Layer(string name, Transform parent, float x, float y, int rows, int cols)
        {
            // Cells are empty objects placed c * 1.6 right and r * 2 down from the layer origin,
            // so row 0 is the top row. Here they serve only as position anchors for Tile.
            GridRep grid = Kit.Obj(name, parent, x, y).AddComponent<GridRep>();
            grid.rows = new GameObjectArray[rows];
            for (int r = 0; r < rows; r++)
            {
                grid.rows[r] = new GameObjectArray(cols);
                for (int c = 0; c < cols; c++)
                {
                    grid.rows[r].elements[c] = Kit.Obj("cell_" + r + "_" + c, grid.transform, c * 1.6f, -r * 2f);
                }
            }
            return grid;
        }

        /// <summary>A tile at its cell: children symbols, words, highlight, background, two decorations.</summary>
        static TileController Tile(string code, GridRep[] grids, Transform parent, List<TileController>[] layers)
        {
            // Each character is one digit turned into an int by subtracting '0', so code "012"
            // gives layer 0, row 1, column 2. layer must be 0 or 1 to index grids and layers.
            int layer = code[0] - '0', r = code[1] - '0', c = code[2] - '0';
            Vector3 at = grids[layer][r][c].transform.position;
            GameObject tile = Kit.Sprite("tile" + code, parent, at.x, at.y, "Default", layer * 10);
            // Setting z to -layer puts layer 1 tiles one unit toward negative z from layer 0,
            // alongside the layer * 10 value passed to Kit.Sprite.
            tile.transform.position = new Vector3(at.x, at.y, -layer);
            Kit.Box(tile, 1.4f, 1.8f);
            // With four items and two suffixes each, symbols and words get eight names apiece, in
            // the order Pictures produces.
            ObjectSequence symbols = Kit.Seq("symbols", tile.transform, 0, 0, Pictures(Symbols, "_picture", "_shadow"));
            ObjectSequence words = Kit.Seq("words", tile.transform, 0, 0, Pictures(Words, "_word", "_image"));
            Kit.Sprite("highlight", tile.transform).SetActive(false);
            Kit.Seq("background", tile.transform, 0, 0, "bg_none", "bg_blue", "bg_green", "bg_red");
            Kit.Seq("decorationTop", tile.transform, 0, 0.7f, Decorations);
            Kit.Seq("decorationBottom", tile.transform, 0, -0.7f, Decorations);
            // The tile's own sequence chooses between the symbols and words children.
            // GetComponentsInChildren also returns components on the tile itself, so the loop
            // below resets this sequence too.
            tile.AddComponent<ObjectSequence>().children = new[] { symbols.gameObject, words.gameObject };
            // As set in the inspector: each sequence knows its children and shows its first.
            foreach (ObjectSequence sequence in tile.GetComponentsInChildren<ObjectSequence>(true))
            {
                sequence.setCurrentChildIndex(0);
            }
            // x holds the row and y the column; these are the values the covering check in Level
            // compares.
            TileController controller = tile.AddComponent<TileController>();
            controller.layer = layer;
            controller.x = r;
            controller.y = c;
            tile.AddComponent<TilePair>();
            layers[layer].Add(controller);
            return controller;
        }

        static string[] Pictures(string[] items, string first, string second)
        {
            // Interleaves the suffixes per item: items {cat, dog} with _picture and _shadow give
            // cat_picture, cat_shadow, dog_picture, dog_shadow.
            return items.SelectMany(i => new[] { i + first, i + second }).ToArray();
        }
    }
}
