/*
 * Plays the RocketCoordinate scene. Each question's answer is read from its log line and typed on
 * ten shuffled number ports. The tests check a right answer, a wrong one, the ban on a leading
 * zero, replaying the question, and winning or losing over three questions.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EduUtils.Visual;
using Xunit;

public class RocketCoordinateSceneTests
{
    // The question's log line ends with its answer, e.g. "Type the coordinates of the moon (472)".
    static int Answer()
    {
        // Takes the last "Type the" line and parses the digits in its final parentheses as the
        // answer.
        return int.Parse(Regex.Match(Play.Lines.Last(l => l.StartsWith("Type the")), @"\((\d+)\)$").Groups[1].Value);
    }

    static string Port(int digit)
    {
        // The ports are shuffled, so the port shown for a digit is the one whose sequence index
        // equals that digit.
        return Enumerable.Range(0, 10).Select(i => "port" + i).First(p => Play.Find(p).GetComponent<ObjectSequence>().CurrentChildIndex == digit);
    }

    static void Type(int number)
    {
        foreach (char d in number.ToString())
            Play.Do("click " + Port(d - '0'));
    }

    static int Wrong()
    {
        // Always differs from the answer: 123, or 132 when the answer is 123.
        return Answer() == 123 ? 132 : 123;
    }

    static int Shown(int question)
    {
        return Play.Find("display" + question).GetComponent<NumberDisplay>().getNumber();
    }

    [Fact]
    public void RightAnswerShowsTheResultAndMovesOn()
    {
        Play.Start("RocketCoordinate");
        int first = Answer();
        Type(first);
        Play.Do("wait 0.6");
        Assert.True(Play.Saw("good answer, do next question") && Play.Saw("sound: good"));
        // Two speech lines mean the second question was spoken after the first.
        Assert.Equal(2, Play.Count("sound: speech"));
        Assert.NotEqual(first, Answer());
        // The light of the second display is switched to its child 1.
        Assert.Equal(1u, Play.Find("display2/light").GetComponent<ObjectSequence>().CurrentChildIndex);
        Play.Do("wait 1.6");
        Assert.True(Play.Find("rocketStage1").activeSelf);
        Assert.Equal(3, Shown(1));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void WrongAnswerCostsALifeAndNoLeadingZero()
    {
        Play.Start("RocketCoordinate");
        // A leading zero must be ignored: the display stays 0 and no click sound plays.
        Play.Do("click " + Port(0));
        Assert.Equal(0, Shown(1));
        Assert.False(Play.Saw("sound: click"));
        Type(Wrong());
        Assert.Equal(Wrong(), Shown(1));
        Play.Do("wait 0.6");
        Assert.True(Play.Saw("Bad answer!") && Play.Saw("sound: bad"));
        Assert.False(Play.Find("LifeHUD/life2").activeSelf);
        Play.Do("wait 4");
        // 4 s after a wrong answer the display is cleared, port1's door is shown again, and the
        // question is not spoken again.
        Assert.Equal(0, Shown(1));
        Assert.False(Play.Find(Port(1) + "/door").activeSelf);
        Assert.Equal(1, Play.Count("sound: speech"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void RelistenReplaysTheQuestionOnceItHasEnded()
    {
        // Relisten is ignored while the question is still being spoken. After 2 s it replays the
        // same clip.
        Play.Start("RocketCoordinate", "click relisten");
        Assert.Equal(1, Play.Count("sound: speech"));
        Play.Do("wait 2", "click relisten");
        Assert.Equal(2, Play.Count("sound: speech"));
        Assert.Equal(Play.Lines.First(l => l.StartsWith("sound: speech")), Play.Lines.Last(l => l.StartsWith("sound: speech")));
    }

    [Fact]
    public void AllQuestionsRightWins()
    {
        Play.Start("RocketCoordinate");
        for (int i = 0; i < 3; i++)
        {
            Type(Answer());
            Play.Do("wait 0.6");
        }
        Play.Do("wait 1.5");
        Assert.True(Play.Saw("end game good!") && Play.Saw("game over: won") && Play.Saw("scene: Interface"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void LivesOutLoses()
    {
        Play.Start("RocketCoordinate");
        for (int i = 0; i < 3; i++)
        {
            Type(Wrong());
            // Waiting 0.6 s and then 4 s covers the bad answer and the reset before the next try.
            Play.Do("wait 4.6");
        }
        Assert.True(Play.Saw("END GAME BAD") && Play.Saw("game over: lost") && Play.Saw("scene: Interface"));
        Assert.Empty(Play.Errors());
    }
}
