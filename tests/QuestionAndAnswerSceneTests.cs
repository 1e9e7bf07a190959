/*
 * Plays the QuestionAndAnswer quiz against the rival, called Ali in the log. The tests read state
 * from the ObjectSequence children and count log lines. Checks cover scoring, losing lives, the
 * clock running out, the rival's turn, and the end of the game. Note that "GOOD CLICK" and "BAD
 * CLICK" also match the rival's "ALI" lines.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class QuestionAndAnswerSceneTests
{
    /// <summary>
    /// Fixed seed for Random.InitState, so the rival's own choices repeat in the seeded tests.
    /// </summary>
    const int Seed = 6;

    static ObjectSequence Seq(string name) { return Play.Find(name).GetComponent<ObjectSequence>(); }

    // The slot whose current question shows its right answer.
    static int Right()
    {
        int i = 0;
        while (Seq("answer" + i).CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name != "right") i++;
        return i;
    }

    // The four score digits, first to last.
    static string Score(string side)
    {
        string digits = "";
        // Joins the names of the current digit children, e.g. "0600" after one right answer.
        for (int d = 0; d < 4; d++) digits += Seq(side + d).CurrentChild.name;
        return digits;
    }

    // Waits for the panels to slide in, presses the red button and waits for it to come back up.
    static void Buzz() { Play.Do("wait 1.1", "click redButton", "wait 0.3"); }

    // Answers that many questions right, each after the one before has ended.
    static void AnswerRight(int questions)
    {
        for (int q = 0; q < questions; q++)
        {
            Buzz();
            // The 1.1 s wait lets the question end before the next buzz.
            Play.Do("click answer" + Right(), "wait 1.1");
        }
    }

    [Fact]
    public void RightAnswerScoresAndPutsTheNextQuestion()
    {
        Play.Start("QuestionAndAnswer");
        Buzz();
        Assert.Equal("on", Seq("playerLightBulb").CurrentChild.name);
        Play.Do("click answer" + Right());
        Assert.True(Play.Saw("GOOD CLICK") && Play.Saw("sound: good"));
        // One right answer is worth 600, shown as "0600".
        Assert.Equal("0600", Score("playerScore"));
        Play.Do("wait 1.2");
        // currentQuestionIndex is logged once for each question put, so two means the second
        // question is up.
        Assert.Equal(2, Play.Count("currentQuestionIndex"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void WrongAnswerCostsALifeAndTheRivalTriesAnotherSlot()
    {
        Play.Start("QuestionAndAnswer");
        Buzz();
        // Picks the next slot of the three, which always differs from the right one.
        int wrong = (Right() + 1) % 3;
        Play.Do("click answer" + wrong);
        Assert.True(Play.Saw("BAD CLICK") && Play.Saw("sound: bad"));
        Assert.False(Play.Find("life2").activeSelf);
        Play.Do("wait 1.1");
        Assert.Equal("on", Seq("aliLightBulb").CurrentChild.name);
        Assert.Equal("aggressive", Seq("aliHead").CurrentChild.name);
        Play.Do("wait 3");
        // The rival must pick exactly once, either right or wrong.
        Assert.True(Play.Saw("ALI GOOD CLICK") != Play.Saw("ALI BAD CLICK"));
        Assert.Equal(Play.Saw("ALI GOOD CLICK") ? "0600" : "0000", Score("aliScore"));
        // The player's wrong slot is moved past x = 10, so the rival must choose from the others.
        Assert.True(Play.Find("answer" + wrong).transform.position.x > 10);
        Play.Do("wait 2");
        Assert.Equal(2, Play.Count("currentQuestionIndex"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void ClockRunningOutCostsALifeAndPutsTheNextQuestionThatWaitsForTheRedButton()
    {
        Play.Start("QuestionAndAnswer");
        Buzz();
        Play.Do("wait 8");
        Assert.True(Play.Saw("RAN OUT OF TIME"));
        Assert.False(Play.Find("life2").activeSelf);
        Assert.Equal(2, Play.Count("currentQuestionIndex"));
        // After a timeout the rival takes no turn.
        Assert.False(Play.Saw("ALI"));

        // Without a new press of the red button, clicking the right answer must score nothing.
        Play.Do("wait 1", "click answer" + Right());
        Assert.False(Play.Saw("GOOD CLICK"));
    }

    [Fact]
    public void ClockRunningOutOnTheLastQuestionEndsTheGame()
    {
        Play.Start("QuestionAndAnswer");
        AnswerRight(2);
        Buzz();
        Play.Do("wait 8");
        Assert.True(Play.Saw("RAN OUT OF TIME"));
        // The clock runs out on the third question, which is the last one asked, so no fourth
        // question follows.
        Assert.Equal(3, Play.Count("currentQuestionIndex"));
        Assert.True(Play.Saw("END GAME GOOD") && Play.Saw("scene: Interface"));
    }

    [Fact]
    public void ANewQuestionStopsTheClockTheRivalPaused()
    {
        // With this seed the rival presses on its own twice: right on the first question (its clock
        // paused), wrong on the second, which hands the player the rest of that question's clock.
        Random.InitState(Seed);
        Play.Start("QuestionAndAnswer", "wait 21");
        Assert.True(Play.Saw("ALI BAD CLICK"));
        Assert.Equal(1, Play.Count("ALI GOOD CLICK"));
        Play.Do("wait 9");
        // The only timeout in these 30 s must be one that costs no life, since life1 stays shown.
        Assert.Equal(1, Play.Count("RAN OUT OF TIME"));
        Assert.True(Play.Find("life1").activeSelf);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void AWrongPaybackAnswerStopsTheClock()
    {
        // Seeded as above: the player's payback try on the second question is wrong just before its
        // clock would run out.
        Random.InitState(Seed);
        Play.Start("QuestionAndAnswer", "wait 21");
        Assert.True(Play.Saw("ALI BAD CLICK"));
        // The arrow's angle is read as a share of the 8 s clock. For example, 90° gives 2 s, so
        // the run stops 0.3 s before the clock would end.
        float left = Play.Find("clockArrow").transform.eulerAngles.z / 360 * 8;
        Engine.Run(left - 0.3f);
        Play.Do("click answer" + (Right() + 1) % 3, "wait 2.5");
        // Two lines contain "BAD CLICK": the rival's "ALI BAD CLICK" and the player's.
        Assert.Equal(2, Play.Count("BAD CLICK"));
        Assert.False(Play.Saw("RAN OUT OF TIME"));
        Assert.Equal(3, Play.Count("currentQuestionIndex"));
        Assert.True(Play.Find("life1").activeSelf);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void RivalBuzzesOnItsOwnWithTheClockPausedAndAWrongPickHandsThePlayerTheQuestion()
    {
        // By 7.5 s the rival's bulb must be on, as it presses within 7 s.
        Play.Start("QuestionAndAnswer", "wait 7.5");
        Assert.Equal("on", Seq("aliLightBulb").CurrentChild.name);
        float clock = Play.Find("clockArrow").transform.eulerAngles.z;
        // The rival has pressed within 1 + 6 s; its turn lasts at least 4.2 s more.
        Play.Do("wait 0.6");
        // The clock must not move during the rival's turn.
        Assert.Equal(clock, Play.Find("clockArrow").transform.eulerAngles.z);
        Play.Do("wait 2.4");
        // The rival's pick is random here, so both outcomes are tested.
        if (Play.Saw("ALI BAD CLICK"))
        {
            Play.Do("wait 1", "click answer" + Right());
            Assert.True(Play.Saw("GOOD CLICK"));
            Assert.Equal("0600", Score("playerScore"));
        }
        else
            Assert.True(Play.Saw("ALI GOOD CLICK"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void GameEndsAfterToAskQuestions()
    {
        Play.Start("QuestionAndAnswer");
        // Three right answers use all the questions and end the game as won.
        AnswerRight(3);
        Assert.Equal(3, Play.Count("currentQuestionIndex"));
        Assert.True(Play.Saw("END GAME GOOD") && Play.Saw("scene: Interface"));
    }

    [Fact]
    public void LastLifeLostEndsTheGameWithoutTheRivalsTurn()
    {
        Play.Start("QuestionAndAnswer");
        for (int q = 0; q < 3; q++)
        {
            Buzz();
            Play.Do("click answer" + (Right() + 1) % 3);
            // The 6 s wait lets the rival's turn finish. After the third wrong answer there is no
            // wait, because the last life is gone.
            if (q < 2) Play.Do("wait 6");
        }
        int rival = Play.Count("ALI");
        Play.Do("wait 4");
        Assert.True(Play.Saw("END GAME BAD") && Play.Saw("scene: Interface"));
        // No new lines containing "ALI" may appear once the game is lost.
        Assert.Equal(rival, Play.Count("ALI"));
        Assert.Empty(Play.Errors());
    }
}
