/*
 * Plays the SwapPuzzle scene. A helper moves the side pictures back to where the grid had them.
 * The tests check sending a right or wrong grid, lives, reloading, and winning or losing across
 * the three grids.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SwapPuzzleSceneTests
{
    // Puts back up to `count` of the pictures moved to the side slots, each where the grid had it.
    static void PutBack(int count = 6)
    {
        // Collects every PictureController once, so each side picture can be matched to the bad
        // picture at its original position.
        PictureController[] all = Object.FindObjectsOfType<PictureController>();
        var pairs = all.Where(p => p.isSidePicture && !p.isBadPicture).Take(count)
            .Select(s => (s.name, all.First(b => b.isBadPicture && b.transform.position == s.originalPosition).name)).ToList();
        foreach (var (side, bad) in pairs)
            Play.Do("click " + side, "click " + bad);
    }

    static string ActiveGrid()
    {
        return new[] { "animals", "fruits", "toys" }.First(g => Play.Find(g).activeSelf);
    }

    [Fact]
    public void RightSendMovesOnToAnotherGrid()
    {
        Play.Start("SwapPuzzle");
        string first = ActiveGrid();
        PutBack();
        // The 1.1 s wait lets the next grid appear.
        Play.Do("click send", "wait 1.1");
        Assert.True(Play.Saw("GRID IS GOOD") && Play.Saw("sound: good"));
        Assert.False(Play.Find(first).activeSelf);
        Assert.NotEqual(first, ActiveGrid());
        // A right send costs no life.
        Assert.True(Play.Find("LifeHUD/life2").activeSelf);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void ASelectionLeftAtARightSendIsDropped()
    {
        Play.Start("SwapPuzzle");
        PutBack();
        PictureController selected = Object.FindObjectsOfType<PictureController>().First(p => p.gameObject.activeInHierarchy && !p.isSidePicture);
        Play.Do("click " + selected.name, "click send", "wait 1.1");
        // The grid picture selected before the send is shown at full alpha again.
        Assert.Equal(1f, selected.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color.a);
        PictureController side = Object.FindObjectsOfType<PictureController>().First(p => p.isSidePicture && !p.isBadPicture);
        Vector3 slot = side.transform.position;
        Play.Do("click " + side.name);
        // With the selection dropped, clicking a side picture must not move it.
        Assert.Equal(slot, side.transform.position);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void WrongSendCostsOneLifeUntilAPictureIsMoved()
    {
        Play.Start("SwapPuzzle", "click send");
        Assert.True(Play.Saw("GRID IS BAD") && Play.Saw("sound: bad"));
        Assert.False(Play.Find("LifeHUD/life2").activeSelf);
        // Sending again with no picture moved is not judged again, and life1 stays shown.
        Play.Do("wait 0.6", "click send");
        Assert.Equal(1, Play.Count("GRID IS BAD"));
        Assert.True(Play.Find("LifeHUD/life1").activeSelf);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void ReloadLoadsTheSceneOnce()
    {
        Play.Start("SwapPuzzle", "click reload", "wait 0.5");
        Assert.Equal(2, Play.Count("scene: SwapPuzzle"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void AllGridsDoneWins()
    {
        Play.Start("SwapPuzzle");
        for (int i = 0; i < 3; i++)
        {
            PutBack();
            Play.Do("click send", "wait 1.1");
        }
        Assert.Equal(3, Play.Count("GRID IS GOOD"));
        Assert.True(Play.Saw("END GAME GOOD") && Play.Saw("game over: won") && Play.Saw("scene: Interface"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void LivesOutLoses()
    {
        Play.Start("SwapPuzzle", "click send", "wait 0.6");
        // Each single put-back moves one picture, so the next wrong send is judged again. The
        // third bad send spends the last life.
        PutBack(1);
        Play.Do("click send", "wait 0.6");
        PutBack(1);
        Play.Do("click send", "wait 0.1");
        Assert.Equal(3, Play.Count("GRID IS BAD"));
        Assert.True(Play.Saw("END GAME BAD") && Play.Saw("game over: lost") && Play.Saw("scene: Interface"));
        Assert.Empty(Play.Errors());
    }
}
