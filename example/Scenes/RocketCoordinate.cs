/*
 * Builds the rocket coordinate scene: a camera and one RocketCoordinateGame object, then the
 * ports, displays, stage objects and question data the game receives through its public fields.
 * The game's sounds, three lives, relisten button and two question boards are set first. Ten ports
 * are then made in a row, and three displays with their stage objects in a column. speechFX,
 * debugTexts and each board's qTypes and answers all hold three entries, matching the three
 * displays and stage objects built below.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>The coordinate board, ten digit ports with doors, one display per question, relisten, the rocket stages shown by right answers.</summary>
    public static class RocketCoordinateScene
    {
        static readonly string[] Digits = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        public static void Build()
        {
            Kit.Camera();
            RocketCoordinateGame game = Kit.Obj("RocketCoordinateGame").AddComponent<RocketCoordinateGame>();
            game.lifeHud = Kit.Lives(3, -6, 4.5f);
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.clickFX = Kit.Clip("click", 0.1f);
            game.speechFX = new[] { Kit.Clip("speechMoon", 2), Kit.Clip("speechStar", 2), Kit.Clip("speechComet", 2) };
            game.debugTexts = new[] { "Type the coordinates of the moon", "Type the coordinates of the star", "Type the coordinates of the comet" };
            game.relistenButton = Kit.Button("relisten", null, 5.5f, 4.25f);

            Kit.Sprite("coordinateBoard", null, -2, 1);
            // Each board's numbers lists every digit 0 to 9 exactly once, one entry per port, and
            // each answer is a three-digit value like a display's hundreds, tens and units
            // sequences.
            game.boards = new[]
            {
                new CoordinateBoard { boardName = "board 1", numbers = new[] { 3, 7, 0, 5, 1, 9, 4, 8, 2, 6 }, qTypes = new[] { 1, 2, 3 }, answers = new[] { 472, 305, 918 } },
                new CoordinateBoard { boardName = "board 2", numbers = new[] { 8, 2, 6, 0, 9, 4, 1, 7, 3, 5 }, qTypes = new[] { 2, 3, 1 }, answers = new[] { 256, 640, 173 } }
            };

            game.ports = new NumberPort[10];
            for (int i = 0; i < 10; i++)
            {
                // Ports sit 1.2 apart starting at x = -5.4, so port 0 is at -5.4 and port 9 at
                // 5.4, all on y = -4.
                ObjectSequence digits = Kit.Seq("port" + i, null, -5.4f + i * 1.2f, -4, Digits);
                // children is filled from the object's first ten children in child order, so the
                // sequence must already have at least ten children or GetChild throws.
                digits.children = new GameObject[10];
                for (int d = 0; d < 10; d++)
                {
                    digits.children[d] = digits.transform.GetChild(d).gameObject;
                }
                Kit.Box(digits.gameObject);
                game.ports[i] = digits.gameObject.AddComponent<NumberPort>();
                game.ports[i].door = Kit.Sprite("door", digits.transform, 0, 0, "Default", 1);
            }

            game.dispalys = new NumberDisplay[3];
            game.resultObjects = new GameObject[3];
            game.resultNumbers = new[] { 3, 2, 1 };
            for (int q = 0; q < 3; q++)
            {
                // Displays step down from y = 2 by 1.5 (2, 0.5, -1), and each stage object uses
                // the same y so it lines up beside its display.
                GameObject display = Kit.Obj("display" + (q + 1), null, 3.5f, 2 - q * 1.5f);
                NumberDisplay numbers = display.AddComponent<NumberDisplay>();
                numbers.digits = new[] { Kit.Seq("hundreds", display.transform, -0.6f, 0, Digits), Kit.Seq("tens", display.transform, 0, 0, Digits), Kit.Seq("units", display.transform, 0.6f, 0, Digits) };
                numbers.light = Kit.Seq("light", display.transform, 1.4f, 0, "off", "on");
                game.dispalys[q] = numbers;
                game.resultObjects[q] = Kit.Obj("rocketStage" + (q + 1), null, 5.5f, 2 - q * 1.5f, false);
                Kit.Sprite("stage", game.resultObjects[q].transform);
            }
        }
    }
}
