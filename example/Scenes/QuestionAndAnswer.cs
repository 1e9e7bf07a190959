/*
 * Configures the quiz duel on a size-7 camera. QuestionAndAnswer gets lives, sounds, an effect
 * prefab and timing values. It also gets a question sequence with four states and three answer
 * panels, each holding one right/wrong1/wrong2 sequence per question. The rival's head, hand, red
 * button, light bulbs, clock arrow and two four-digit scores come last.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>The quiz duel: question and three answer panels slide in, the red button, the rival, clock and scores.</summary>
    public static class QuestionAndAnswerScene
    {
        public static void Build()
        {
            // Size 7 widens the view, which the off-screen panels at x ±14 and the scores at y
            // -5.5 rely on.
            Kit.Camera(7);

            QuestionAndAnswer game = Kit.Obj("QuestionAndAnswer").AddComponent<QuestionAndAnswer>();
            game.lifeHud = Kit.Lives(3, -9, 6.3f);
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.clickFX = Kit.Clip("click", 0.1f);
            game.goodEffectPrefab = Kit.Effect("goodEffect", Kit.Prefabs(), "sparks");
            // clockTime is 8, the rival's reaction lies between 3 and 6, and 3 of the 4 built
            // questions are asked.
            game.clockTime = 8;
            game.aliReactionTimeMin = 3;
            game.aliReactionTimeMax = 6;
            game.toAsk = 3;
            game.answerBoxShrinkScale = new Vector3(0.8f, 0.8f, 1);

            // The names q0..q3 serve as the question's states and as each panel's per-question
            // sequence names.
            const int questions = 4;
            string[] names = new string[questions];
            for (int q = 0; q < questions; q++)
                names[q] = "q" + q;
            // Panels start off screen; putQ slides them to questionPanelX / answerPanelsX.
            game.question = Kit.Seq("question", null, -14, 3, names);
            game.answers = new ObjectSequence[3];
            game.answerSequences = new MultiDimensionalSpriteArray[3];
            for (int i = 0; i < 3; i++)
            {
                // Panels start at x 14 and y 4, 1.5 and -1, each with a 5 by 2 collider.
                GameObject panel = Kit.Button("answer" + i, null, 14, 4 - i * 2.5f, 5, 2);
                var perQuestion = new ObjectSequence[questions];
                for (int q = 0; q < questions; q++)
                    perQuestion[q] = Kit.Seq(names[q], panel.transform, 0, 0, "right", "wrong1", "wrong2");
                // The sequence is added after the four per-question children exist, so its
                // children are q0..q3 in order.
                game.answers[i] = panel.AddComponent<ObjectSequence>();
                game.answerSequences[i] = new MultiDimensionalSpriteArray { elements = perQuestion };
            }

            game.aliHead = Kit.Seq("aliHead", null, 0, 4.5f, "calm", "worried", "aggressive");
            game.aliHandTransform = Kit.Sprite("aliHand", null, 1.5f, -3, "Default", 1).transform;
            game.redButton = Kit.Button("redButton", null, 0, -4, 1.5f, 1);
            game.redButtonTransform = game.redButton.transform;
            game.playerLightBulb = Kit.Seq("playerLightBulb", null, -2, -2.5f, "off", "on");
            game.aliLightBulb = Kit.Seq("aliLightBulb", null, 2, -2.5f, "off", "on");
            // The arrow is a child of the clock sprite at (0, 1), drawn one order above it.
            game.clockArrow = Kit.Sprite("clockArrow", Kit.Sprite("clock", null, 0, 1).transform, 0, 0, "Default", 1).transform;
            game.playerScoreNumbers = Digits("playerScore", -5);
            game.aliScoreNumbers = Digits("aliScore", 5);
        }

        static ObjectSequence[] Digits(string name, float x)
        {
            var digits = new ObjectSequence[4];
            for (int d = 0; d < 4; d++)
                digits[d] = Kit.Seq(name + d, null, x + d * 0.8f, -5.5f, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
            return digits;
        }
    }
}
