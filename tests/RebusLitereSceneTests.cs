/*
 * Plays the RebusLitere scene. Letters for a word from RebusLitereScene.Words are lit by clicking,
 * and then the book whose picture shows that word is clicked. A right pair scores and fades the
 * picture. A wrong or spoiled pair costs a life, and four words win.
 */
using System.Linq;
using EduUtils.Visual;
using Example.Scenes;
using UnityEngine;
using Xunit;

public class RebusLitereSceneTests
{
    /// <summary>
    /// Only one of the two grids is active. grid0 being inactive means grid1 is in play.
    /// </summary>
    static int Grid() { return Play.Find("grid0").activeSelf ? 0 : 1; }

    // Lights the word's letters that are not lit yet.
    static void Form(int g, int w)
    {
        var (word, row, col, down) = RebusLitereScene.Words[g][w];
        for (int k = 0; k < word.Length; k++)
        {
            // Each Words entry gives the word, its start cell and whether it runs down. For
            // example, across from r1c2, the second letter is r1c3.
            string cell = "grid" + g + "/r" + (down ? row + k : row) + "c" + (down ? col : col + k);
            // Letters already lit are skipped, and only cells still on child 0 are clicked.
            if (Play.Find(cell).GetComponent<ObjectSequence>().CurrentChildIndex == 0) Play.Do("click " + cell);
        }
    }

    // The book whose picture stands for the word.
    static string Book(int g, int w)
    {
        // The picture's name starts with the plain form of the word followed by "_". The four
        // books are searched through their current pages.
        string word = RebusLitereScene.Plain(RebusLitereScene.Words[g][w].word) + "_";
        return Enumerable.Range(0, 4).Select(i => "book" + i + "/pictures").First(b =>
            Play.Find(b).GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<ObjectSequence>().CurrentChild.name.StartsWith(word));
    }

    [Fact]
    public void FormedWordPulsesThePicturesAndIsFoundThroughItsPicture()
    {
        Play.Start("RebusLitere");
        int g = Grid();
        Form(g, 0);
        Play.Do("wait 0.2");
        // Forming the word makes the books pulse, so book0 shrinks below 0.95 within 0.2 s.
        Assert.True(Play.Find("book0").transform.localScale.x < 0.95f);
        string book = Book(g, 0);
        Play.Do("click " + book);
        Assert.True(Play.Saw("GOOD CLICK") && Play.Saw("sound: good"));
        // A found picture fades to alpha 0.58, and the letters of its word can no longer be read.
        Assert.Equal(0.58f, Play.Find(book).GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color.a);
        Assert.False(Play.Find("grid" + g + "/r0c0").GetComponent<LetterController>().canBeRead);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void WrongPicturesCostOneLifeEachUntilTheGameIsLost()
    {
        Play.Start("RebusLitere");
        int g = Grid();
        Play.Do("click " + Book(g, 0));
        // With no word formed, clicking a picture logs neither a good nor a bad click.
        Assert.False(Play.Saw(" CLICK"));
        Form(g, 0);
        // An extra lit letter spoils the word.
        Play.Do("click grid" + g + "/r3c3", "click " + Book(g, 0), "click " + Book(g, 0));
        // Two clicks on the book give only one BAD CLICK, so the repeated click adds no second
        // one.
        Assert.Equal(1, Play.Count("BAD CLICK"));
        Assert.False(Play.Find("life2").activeSelf);
        Assert.True(Play.Find("life1").activeSelf);
        Play.Do("click " + Book(g, 1), "click " + Book(g, 2));
        // Two more wrong books spend the last lives, for three bad clicks in all, and the game is
        // lost.
        Assert.Equal(3, Play.Count("BAD CLICK"));
        Assert.True(Play.Saw("END GAME BAD") && Play.Saw("scene: Interface"));
    }

    [Fact]
    public void FourWordsWin()
    {
        Play.Start("RebusLitere");
        int g = Grid();
        for (int w = 0; w < 4; w++)
        {
            Form(g, w);
            Play.Do("click " + Book(g, w));
        }
        Assert.Equal(4, Play.Count("GOOD CLICK"));
        // After the fourth word, the game ends 1.2 s later.
        Play.Do("wait 1.2");
        Assert.True(Play.Saw("END GAME GOOD") && Play.Saw("scene: Interface"));
        Assert.Empty(Play.Errors());
    }
}
