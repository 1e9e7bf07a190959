/*
 * Calls methods on Crush pieces and the candy generator through Play command strings, then reads
 * fields, positions and the printed return lines: the handing out of candy types, the shaking of a
 * selected piece, explosions and flying out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrushSceneTests
{
    static AiurelCrushElement Piece(string name) { return Play.Find(name).GetComponent<AiurelCrushElement>(); }

    [Fact]
    public void GeneratorHandsOutEveryCandyOnceARound()
    {
        Play.Start("Crush");
        AiurelCandyGenerator generator = Play.Find("generator").GetComponent<AiurelCandyGenerator>();
        var round = Enumerable.Range(0, 12).Select(i => generator.getElement()).ToList();
        // Sorting makes the check order-free: twelve draws must give each of the types 1 to 12
        // exactly once.
        Assert.Equal(Enumerable.Range(1, 12), round.Select(c => c.type).OrderBy(t => t));
        Assert.Equal(12, generator.given);
    }

    [Fact]
    public void SelectedPieceShakesAndRestsWhenUnselected()
    {
        Play.Start("Crush", "call piece3 AiurelCrushElement.Selected", "wait 0.3");
        Transform piece = Play.Find("piece3").transform;
        // (1, 2) is the rest position of piece3; after 0.3 s of being selected it has moved away
        // from it.
        Assert.NotEqual(new Vector3(1, 2), piece.localPosition);
        Play.Do("call piece3 AiurelCrushElement.UnSelected", "wait 0.3");
        Assert.Equal(new Vector3(1, 2), piece.localPosition);
        Assert.Equal(0f, piece.localEulerAngles.z, 3);
    }

    [Fact]
    public void ExplodedPieceStopsMatchingAndShowsItsExplosion()
    {
        Play.Start("Crush", "call piece3 AiurelCrushElement.Explode");
        AiurelCrushElement piece = Piece("piece3");
        Assert.False(piece.matchable);
        Assert.True(piece.isBlocking);
        Assert.False(piece.GetComponent<SpriteRenderer>().enabled);
        Assert.True(piece.explosionObject.activeSelf && piece.explosionAnimation.enabled);
    }

    [Fact]
    public void OnlyAHighTypeFliesOutAlongItsPathAndIsGone()
    {
        Play.Start("Crush", "call piece12 AiurelCrushElement.BottomedOut", "call piece2 AiurelCrushElement.BottomedOut");
        // Each call prints its return value as a line starting with "=": type 12 answers True and
        // type 2 answers False.
        Assert.Equal(new[] { "= True", "= False" }, Play.Lines.Where(l => l.StartsWith("=")));
        AiurelCrushElement high = Piece("piece12"), low = Piece("piece2");
        Assert.Null(high.transform.parent);
        Play.Do("wait 2.1");
        // The check uses == and not Assert.Null, because the variable still holds the object; once
        // destroyed, it must compare equal to null.
        Assert.True(high == null);
        Assert.Equal("board", low.transform.parent.name);
        Assert.Empty(Play.Errors());
    }
}
