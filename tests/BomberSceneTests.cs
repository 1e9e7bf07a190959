/*
 * Drives the Bomber scene through Play with scripted key presses and waits, then checks pads,
 * bombers, life icons and the printed lines for bombs, flames, deaths, level changes and the end
 * of the game. Each test starts with Play.Start and goes on with Play.Do, and the waits add up
 * across both calls, so the times below count from the start of the scene. Ready comes first so
 * that the human takes the first key.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1 (o open, g green, G gray, * good): ooooG / oGgGG / oo*Gg / gGGgG / gGgGG, the human on [0][0],
/// the enemy (2 s a pad) in the row-0 corridor from [0][3]. The human takes 0.5 s a pad; a bomb explodes
/// 3 s after it is put, opens green pads 0.6 s later and is gone 1.2 s after exploding.
/// </summary>
public class BomberSceneTests
{
    // The game needs a few frames before the human takes keys (level, then pads, then human start).
    const string Ready = "wait 0.1";
    /// <summary>
    /// Three moves of 0.6 s each, longer than the 0.5 s a pad takes: from [0][0] down to [1][0] and
    /// [2][0], then right to [2][1], next to the good pad [2][2]; 1.8 s in all.
    /// </summary>
    static readonly string[] DownDownRight = { "key DownArrow", "wait 0.6", "key DownArrow", "wait 0.6", "key RightArrow", "wait 0.6" };

    static BomberPad Pad(int row, int col)
    {
        return Play.Find("pad_" + row + "_" + col).GetComponent<BomberPad>();
    }

    static bool HumanOn(int row, int col)
    {
        return Pad(row, col).getCharacters().Any(c => c is HumanBomber && !c.isDead);
    }

    static void NoErrorsButTheMenuLoad()
    {
        // An empty error list passes too; any error other than the failed load of the Interface
        // scene fails the test, which the two tests that end the game need.
        Assert.All(Play.Errors(), e => Assert.Contains("Scene 'Interface' couldn't be loaded", e));
    }

    [Fact]
    public void ABombKillsTheEnemyInItsFlame()
    {
        // The bomb goes down on [0][0] at about 0.1 s and explodes at about 3.1 s, while the walk
        // ends near 1.9 s with the human on [2][1].
        Play.Start("Bomber", Ready, "key Space");
        Play.Do(DownDownRight);
        Assert.True(HumanOn(2, 1));
        Assert.False(Play.Saw("sound: explode"));

        // The clock ends near 3.4 s, past the explosion; the flame along row 0 reaches the enemy,
        // and [2][1] is in neither row 0 nor column 0.
        Play.Do("wait 1.5");
        // Assert.Equal compares in order, so the bomb sound must come before the explosion and the
        // good sound after it.
        Assert.Equal(new[] { "scene: Bomber", "sound: putBomb", "sound: explode", "sound: good" }, Play.Lines.Distinct());
        Assert.Equal(1, Play.Count("sound: good"));
        Assert.True(Object.FindObjectOfType<BomberEnemy>().isDead);
        // Four more seconds is well past the 1.2 s the bomb lasts after exploding; by then the
        // dead enemy's object is gone.
        Play.Do("wait 4");
        Assert.Empty(Object.FindObjectsOfType<BomberEnemy>());
        Assert.True(HumanOn(2, 1));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void AFlameOpensTheFirstGreenPadAndStopsAtGrayOnes()
    {
        // Bomb on [1][0]: down [2][0] then the green [3][0]; right the gray [1][1] hides the green [1][2].
        Play.Start("Bomber", Ready, "key DownArrow", "wait 0.6", "key Space", "key DownArrow", "wait 0.6", "key RightArrow", "wait 0.6");
        Assert.Equal(BomberPad.PadType.Green, Pad(3, 0).padType);

        // The bomb went down on [1][0] near 0.7 s and the clock ends near 4.5 s: past the
        // explosion at 3.7 s and the opening of green pads at 4.3 s.
        Play.Do("wait 2.6");
        Assert.True(Play.Saw("sound: explode"));
        Assert.Equal(BomberPad.PadType.Open, Pad(3, 0).padType);
        Assert.Equal("open", Pad(3, 0).padSprite.CurrentChild.name);
        Assert.False(Play.Find("level1(Clone)/row_3/pad_3_0/sprite/green").activeSelf);
        // [4][0] stays green because the flame stops at the first green pad it opens.
        Assert.Equal(BomberPad.PadType.Green, Pad(4, 0).padType);
        Assert.Equal(BomberPad.PadType.Gray, Pad(1, 1).padType);
        Assert.Equal(BomberPad.PadType.Green, Pad(1, 2).padType);
        Assert.False(Play.Saw("sound: bad"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void TheHumanDiesInFireLosesALifeAndRespawnsOnTheFirstPad()
    {
        // The bomb sits under the human, who does not move, so the explosion at about 3.1 s kills
        // the human and hides one life icon.
        Play.Start("Bomber", Ready, "key Space", "wait 3.2");
        Assert.Equal(1, Play.Count("sound: bad"));
        Assert.False(Play.Find("life2").activeSelf);
        Assert.True(Play.Find("life1").activeSelf);
        Assert.False(HumanOn(0, 0));
        Assert.True(Object.FindObjectsOfType<HumanBomber>().Single().isDead);

        // Near 7.2 s the human is back on [0][0] and is the only HumanBomber, so the dead one was
        // replaced rather than added to.
        Play.Do("wait 4");
        Assert.True(HumanOn(0, 0));
        Assert.Single(Object.FindObjectsOfType<HumanBomber>());
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void ADeathWhileWalkingAwayFromTheFlameCostsOneLife()
    {
        // The flame from [0][0] reaches [2][0] as the human steps off it to [2][1].
        Play.Start("Bomber", Ready, "key Space", "key DownArrow", "wait 0.6", "key DownArrow", "wait 2.15", "key RightArrow", "wait 1");
        // Right comes near 2.85 s and a move takes 0.5 s, so the blast at 3.1 s meets the human
        // between [2][0] and [2][1]; the death must be counted once, with one bad sound and only
        // life2 gone.
        Assert.Equal(1, Play.Count("sound: bad"));
        Assert.False(Play.Find("life2").activeSelf);
        Assert.True(Play.Find("life1").activeSelf);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void AGoodPadReachedOnceAnEnemyAppearedOpensTheNextLevelAndTheLastOneWins()
    {
        Play.Start("Bomber", Ready);
        Play.Do(DownDownRight);
        Assert.NotNull(Play.Find("level1(Clone)"));
        // Stepping onto the good pad after the enemy has appeared removes level 1, so Find throws
        // for it, and starts level 2 with the human on [0][0].
        Play.Do("key RightArrow", "wait 0.6");
        Assert.Throws<System.ArgumentException>(() => Play.Find("level1(Clone)"));
        Assert.True(Play.Find("level2(Clone)").activeInHierarchy);
        Assert.True(HumanOn(0, 0));
        Assert.False(Play.Saw("game over"));

        // Two moves right on level 2 reach its good pad, and as that level is the last, the game
        // ends as won.
        Play.Do("key RightArrow", "wait 0.6", "key RightArrow", "wait 0.6");
        Assert.True(Play.Saw("end game good!"));
        Assert.True(Play.Saw("game over: won"));
        NoErrorsButTheMenuLoad();
    }

    [Fact]
    public void TheHumanHasTwoBombsAtMostAndGetsOneBackWhenOneIsDone()
    {
        Play.Start("Bomber", Ready, "key Space", "key DownArrow", "wait 0.6", "key Space");
        Play.Do("key DownArrow", "wait 0.6", "key RightArrow", "wait 0.6", "key Space");
        // The third Space, on [2][1], put no bomb, because two are already out.
        Assert.Equal(2, Play.Count("sound: putBomb"));
        Assert.Equal(2, Object.FindObjectsOfType<BomberBomb>().Length);

        // Near 4.4 s the first bomb, put at 0.1 s, has exploded at 3.1 s and been gone since 4.3
        // s, so one bomb is back and this Space puts it.
        Play.Do("wait 2.5", "key Space");
        Assert.Equal(3, Play.Count("sound: putBomb"));
        Assert.True(HumanOn(2, 1));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void LosingTheLastLifeLosesTheGame()
    {
        // Each round puts a bomb under the standing human: death near 3.1 s after it, then a
        // respawn on [0][0] before the 7.5 s ends. Two deaths leave the game running.
        Play.Start("Bomber", Ready, "key Space", "wait 7.5", "key Space", "wait 7.5");
        Assert.False(Play.Saw("game over"));
        Play.Do("key Space", "wait 3.2");
        Assert.Equal(3, Play.Count("sound: bad"));
        Assert.True(Play.Saw("END GAME BAD"));
        Assert.True(Play.Saw("game over: lost"));
        NoErrorsButTheMenuLoad();
    }
}
