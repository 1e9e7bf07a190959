/*
 * Plays the Fruits scene through Play: hovering fruit1 must slice its pear, and the fruit must be
 * destroyed about five seconds later; a fruit nobody touches must be gone once it is below a
 * height of -20.
 */
using UnityEngine;
using Xunit;

public class FruitsSceneTests
{
    [Fact]
    public void PointerOverAFruitSlicesItsKindAndItIsGoneFiveSecondsLater()
    {
        Play.Start("Fruits", "wait 1.5");
        GameObject fruit = Play.Find("fruit1");
        GameObject[] halves = fruit.GetComponent<FruitTypeController>().fruits[1].halfFruits;
        // These are the start positions of both halves, so each half can be required to move more
        // than 0.3 units.
        Vector3[] from = { halves[0].transform.localPosition, halves[1].transform.localPosition };
        Play.Do("hover fruit1", "wait 0.5");
        Assert.True(Play.Find("fruit1/pear/puff").activeSelf);
        Assert.False(Play.Find("fruit1/pear/full").activeSelf);
        Assert.False(Play.Find("fruit1/apple/puff").activeSelf);
        Assert.True(Vector3.Distance(halves[0].transform.localPosition, from[0]) > 0.3f);
        Assert.True(Vector3.Distance(halves[1].transform.localPosition, from[1]) > 0.3f);

        // The hover came 0.5 s earlier, so the fruit must still exist at 4.8 s and be gone by 5.1
        // s. Unity's equality reports a destroyed object as null.
        Play.Do("wait 4.3");
        Assert.True(fruit != null);
        Play.Do("wait 0.3");
        Assert.True(fruit == null);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void UnslicedFruitIsGoneOnceBelowMinusTwenty()
    {
        Play.Start("Fruits", "wait 4");
        GameObject fruit = Play.Find("fruit0");
        Assert.True(fruit.transform.position.y > -20);
        Play.Do("wait 0.6");
        Assert.True(fruit == null);
    }
}
