/*
 * Plays the XPilot scene by clicking number and arrow buttons, with a wait after each move. It
 * then checks the log, the sounds, the lives, the bomb's cell and the level objects that follow.
 * Moves turns a compact move list into those clicks, and each test starts the scene afresh.
 */
using UnityEngine;
using Xunit;

public class XPilotSceneTests
{
    /// <summary>Moves like "4 right": a number button, then an arrow button, then the move's time.</summary>
    static void Moves(string moves, float wait)
    {
        // Moves are split on commas with no space after them, since a leading space would leave
        // w[0] empty; each move is a count, then a direction.
        foreach (string move in moves.Split(','))
        {
            string[] w = move.Split(' ');
            Play.Do("click number" + w[0], "click arrow_" + w[1], "wait " + wait);
        }
    }

    [Fact]
    public void FinishCellSlidesInTheNextLevelAndTheLastIsWon()
    {
        Play.Start("XPilot", "wait 0.1");
        Moves("1 up,4 right,1 down", 0.6f);
        Assert.True(Play.Saw("FOUND FINISH") && Play.Saw("sound: good"));
        XPilot first = Play.Find("XPilotLevel1(Clone)").GetComponent<XPilot>();
        // The cell the bomb left on level 1 takes that level's used-cell colour.
        Assert.Equal(first.usedCellColor, Play.Find("XPilotLevel1(Clone)/grid/cell_0_2/empty").GetComponent<SpriteRenderer>().color);
        Transform grid = Play.Find("XPilotLevel2(Clone)/grid").transform;
        // Right after the finish the next grid is still sliding in from the right; two seconds
        // later it rests at x -5, compared to three decimal places.
        Assert.True(grid.position.x > -4);
        Play.Do("wait 2");
        Assert.Equal(-5, grid.position.x, 3);
        // Unity's overloaded == makes a destroyed component compare equal to null, so this shows
        // level 1 was removed.
        Assert.True(first == null);
        Moves("3 right", 1);
        Assert.True(Play.Saw("End game good!") && Play.Saw("game over: won") && Play.Saw("scene: Interface"));
        Assert.Empty(Play.Errors());
    }

    [Theory]
    [InlineData("4 right", "LAND HIT", "bamf")]
    [InlineData("1 left", "BOMB OUT OF GRID", "bad")]
    [InlineData("1 up,1 down,1 up", "RAN OUT OF MOVES", "bad")]
    public void FailedRunCostsALifeAndRestartsTheLevel(string moves, string log, string sound)
    {
        Play.Start("XPilot", "wait 0.1");
        XPilot level = Object.FindObjectOfType<XPilot>();
        Moves(moves, 0.6f);
        Assert.True(Play.Saw(log) && Play.Saw("sound: " + sound));
        Assert.False(Play.Saw("FOUND FINISH"));
        Assert.False(Play.Find("life2").activeSelf);
        Play.Do("wait 2");
        // The level in play is destroyed and replaced, and the new bomb sits at cell_1_0 again.
        Assert.True(level == null);
        Transform bomb = Object.FindObjectOfType<XPilot>().bomb;
        Assert.True(bomb.gameObject.activeSelf);
        Assert.Equal("cell_1_0", bomb.parent.name);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void ArrowMayComeFirstAndTheLastChoiceCounts()
    {
        Play.Start("XPilot", "wait 0.1", "click arrow_left", "click arrow_right");
        // The chosen arrow is dimmed to half alpha while the other stays at full alpha; the last
        // click replaces the earlier choice.
        Assert.Equal(1f, Play.Find("arrow_left/1_arrow_left").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0.5f, Play.Find("arrow_right/1_arrow_right").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal("1_arrow_right", Play.Find("slot1_arrow").GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChild.name);
        Play.Do("click number1", "wait 0.5");
        // One step right takes the bomb from cell_1_0 to cell_1_1, and the arrow is undimmed once
        // the move is used.
        Assert.Equal("cell_1_1", Object.FindObjectOfType<XPilot>().bomb.parent.name);
        Assert.Equal(1f, Play.Find("arrow_right/1_arrow_right").GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void LastLifeLostEndsTheGame()
    {
        Play.Start("XPilot", "wait 0.1");
        // Three moves off the left edge, each with time for the level to restart, use up the
        // lives.
        Moves("1 left,1 left,1 left", 2.5f);
        Assert.True(Play.Saw("END GAME BAD") && Play.Saw("game over: lost"));
    }
}
