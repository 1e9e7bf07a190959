/*
 * Drives the TileMahjong scene through Play with clicks and waits, then checks the log, the
 * sounds, tile state and the scene objects that result. Tiles() reads the live tiles under the
 * TileMahjong object on every call, so matched tiles drop out once hidden. Partner and MatchAll
 * build on Tiles() to find pairs that can be cleared. Each test starts the scene afresh with a
 * short wait before its first click.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

/// <summary>The tiles' kinds are drawn at random: pairs are read from the scene's TilePair links.</summary>
public class TileMahjongSceneTests
{
    static TileController[] Tiles()
    {
        // GetComponentsInChildren without the includeInactive flag skips inactive objects, so
        // tiles hidden by a match are not returned.
        return Object.FindObjectOfType<TileMahjong>().GetComponentsInChildren<TileController>();
    }

    static TileController Partner(TileController tile)
    {
        TileController held = tile.GetComponent<TilePair>().tilePair;
        // A link may be stored on only one tile of a pair, so when this tile holds none, its
        // partner is the tile whose link points back to it; First throws if no such tile exists.
        return held != null ? held : Tiles().First(t => t.GetComponent<TilePair>().tilePair == tile);
    }

    static void Click(params TileController[] tiles)
    {
        // Each tile becomes one click command by its object name, all sent in one call in the
        // given order.
        Play.Do(tiles.Select(t => "click " + t.name).ToArray());
    }

    static void MatchAll()
    {
        // The loop ends only when every tile is hidden; if no pair has both tiles clickable, First
        // throws and the test fails instead of spinning.
        while (Tiles().Length > 0)
        {
            TileController free = Tiles().First(t => t.clickable && Partner(t).clickable);
            Click(free, Partner(free));
        }
    }

    [Fact]
    public void GoodMatchHidesThePairWithSoundAndEffects()
    {
        Play.Start("TileMahjong", "wait 0.1");
        TileController tile = Tiles().First(t => t.clickable && Partner(t).clickable), partner = Partner(tile);
        Click(tile, partner);
        Assert.True(Play.Saw("GOOD MATCH") && Play.Saw("sound: good"));
        Assert.False(tile.gameObject.activeSelf || partner.gameObject.activeSelf);
        // Two cleaner objects exist right after the match, and after one second none remain.
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystemCleaner>().Length);
        Play.Do("wait 1");
        Assert.Empty(Object.FindObjectsOfType<ParticleSystemCleaner>());
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void WrongPairCostsALifeAndTheLastLifeEndsTheGame()
    {
        Play.Start("TileMahjong", "wait 0.1");
        TileController[] free = Tiles().Where(t => t.clickable).ToArray();
        // The other tile is clickable but is neither the first tile nor its partner, so the pair
        // is sure to be wrong.
        TileController other = free.First(t => t != free[0] && t != Partner(free[0]));
        Click(free[0], other);
        Assert.True(Play.Saw("The tile") && Play.Saw("sound: bad"));
        Assert.False(Play.Find("life2").activeSelf);
        Assert.True(free[0].gameObject.activeSelf && other.gameObject.activeSelf);
        // Child 2 is the selection mark, which the next test reads as well; a wrong pair leaves it
        // off on the first tile.
        Assert.False(free[0].transform.GetChild(2).gameObject.activeSelf);
        // Two more wrong pairs follow the first one, and they end the game.
        Click(free[0], other, free[0], other);
        Assert.True(Play.Saw("END GAME BAD") && Play.Saw("game over: lost"));
    }

    [Fact]
    public void ClickingTheSelectedTileAgainClearsTheSelection()
    {
        Play.Start("TileMahjong", "wait 0.1");
        TileController tile = Tiles().First(t => t.clickable);
        Click(tile);
        Assert.True(tile.transform.GetChild(2).gameObject.activeSelf && Play.Saw("sound: click"));
        Click(tile);
        Assert.False(tile.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(Play.Saw("sound: bad"));
    }

    [Fact]
    public void ClearedUpperTileFreesTheOneBelow()
    {
        Play.Start("TileMahjong", "wait 0.1");
        TileController upper = Tiles().First(t => t.layer == 1);
        TileController lower = Tiles().First(t => t.layer == 0 && t.x == upper.x && t.y == upper.y);
        // The lower tile at the same x and y is blocked both by its flag and by its disabled
        // collider until the upper tile is cleared.
        Assert.False(lower.clickable || lower.GetComponent<BoxCollider2D>().enabled);
        Click(upper, Partner(upper));
        Assert.True(lower.clickable && lower.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void AllMatchedBringsTheNextLevelAndTheLastIsWon()
    {
        Play.Start("TileMahjong", "wait 0.1");
        MatchAll();
        Assert.True(Play.Saw("CHANGE LEVEL"));
        Play.Do("wait 1.5");
        Assert.True(Play.Find("TileMahjongLevel2(Clone)").activeSelf);
        // Find throwing ArgumentException is taken as proof that the first level's clone is gone.
        Assert.Throws<System.ArgumentException>(() => Play.Find("TileMahjongLevel1(Clone)"));
        MatchAll();
        Play.Do("wait 1.5");
        Assert.True(Play.Saw("End game good!") && Play.Saw("game over: won") && Play.Saw("scene: Interface"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void EachPairGetsOneKindOneLookAndNeighbourPictures()
    {
        Play.Start("TileMahjong", "wait 0.1");
        foreach (TileController holder in Tiles().Where(t => t.GetComponent<TilePair>().tilePair != null))
        {
            TileController partner = Partner(holder);
            // Reads which child the ObjectSequence under the given child index currently shows; a
            // tile's symbol doubles as that child index.
            int Shown(TileController t, int child) => (int)t.transform.GetChild(child).GetComponent<ObjectSequence>().CurrentChildIndex;
            Assert.Equal(holder.symbol, partner.symbol);
            // The holder shows an even picture and its partner the next odd one, for example 4 and
            // 5.
            Assert.Equal(0, Shown(holder, holder.symbol) % 2);
            Assert.Equal(Shown(holder, holder.symbol) + 1, Shown(partner, partner.symbol));
            Assert.NotEqual(0, Shown(holder, 3));
            Assert.Equal(Shown(holder, 3), Shown(partner, 3));
            // Child 4 of the holder mirrors child 5 of the partner, so the neighbouring pictures
            // match crosswise.
            Assert.Equal(Shown(holder, 4), Shown(partner, 5));
        }
    }
}
