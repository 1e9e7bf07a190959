/*
 * Plays the Interface and Cuprins scenes. The eyes must turn toward the pointer. A chapter or the
 * intro acts only on a second click, once the hand's tween event has fired. A locked chapter is
 * grey and opens the buy box. The chapters are greyed only while MainInterface.ownsGame is false.
 */
using EduUtils.Interface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InterfaceSceneTests
{
    [Fact]
    public void EyesFollowThePointer()
    {
        Play.Start("Interface", "point 3 0.5");
        Transform eye = Play.Find("eyeLeft").transform;
        Vector3 to = new Vector3(3, 0.5f) - eye.position;
        // The expected angle is the direction from the eye to the pointer, in degrees, wrapped
        // into 0..360 as eulerAngles.z reports it. A pointer straight to the right of the eye
        // gives 0. The angle is compared to one decimal place.
        Assert.Equal(Mathf.Repeat(Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg, 360), eye.eulerAngles.z, 1);
        Assert.Equal(eye.eulerAngles.z, Play.Find("eyeRight").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void Cap1OpensChapterOneAfterTheHandsAnimationEvent()
    {
        // The first click only plays cap1's click state and sends the hand to y = 1. No scene is
        // loaded.
        Play.Start("Interface", "click cap1", "wait 0.6");
        Assert.Equal("click", Play.Find("cap1").GetComponent<Animator>().state);
        Assert.True(Play.Find("hand").GetComponent<Animator>().enabled);
        Assert.Equal(1f, Play.Find("hand").transform.position.y, 2);
        Assert.False(Play.Saw("scene: Bomber"));

        // The "call" command fires the hand's TweenCallbackHelper.TweenEvent directly, as the
        // animation would. After the second click, this must load Bomber exactly once.
        Play.Do("click cap1", "wait 0.6", "call hand TweenCallbackHelper.TweenEvent", "wait 0.1");
        Assert.Equal(1, Play.Count("scene: Bomber"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void IntroPlaysTheMovieAndComesBack()
    {
        Play.Start("Interface", "click intro", "wait 0.6", "click intro", "wait 0.6", "call hand TweenCallbackHelper.TweenEvent", "wait 0.1");
        Assert.Equal(1, Play.Count("movie: intro.mp4"));
        // The count is two: the first load from Play.Start, and the load after the movie ends.
        Assert.Equal(2, Play.Count("scene: Interface"));
        Assert.False(Play.Saw("scene: Bomber"));
    }

    [Fact]
    public void ALockedChapterIsGreyAndShowsTheBuyBox()
    {
        Play.Start("Interface");
        Assert.Equal(Color.gray, Play.Find("cap2").GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, Play.Find("cap1").GetComponent<SpriteRenderer>().color);
        Assert.False(Play.Find("buyBox").activeSelf);

        Play.Do("click cap2", "wait 1", "call hand TweenCallbackHelper.TweenEvent", "wait 0.1");
        Assert.True(Play.Find("buyBox").activeSelf);
        // "scene: " matches every scene line. A count of one means only the starting load
        // happened, so the locked chapter loaded nothing.
        Assert.Equal(1, Play.Count("scene: "));
    }

    [Fact]
    public void ContentsGreyOnlyTheLockedChaptersWhileTheGameIsNotOwned()
    {
        Play.Start("Cuprins");
        Assert.All(Play.Find("cap2").GetComponentsInChildren<Image>(), i => Assert.Equal(Color.gray, i.color));
        Assert.All(Play.Find("cap1").GetComponentsInChildren<Image>(), i => Assert.Equal(Color.white, i.color));
        Assert.All(Play.Find("intro").GetComponentsInChildren<Image>(), i => Assert.Equal(Color.white, i.color));

        // ownsGame is static, so the finally block puts it back. That keeps later tests on the
        // locked state even when an assert here fails.
        MainInterface.ownsGame = true;
        try
        {
            Play.Start("Cuprins");
            Assert.All(Play.Find("cap2").GetComponentsInChildren<Image>(), i => Assert.Equal(Color.white, i.color));
        }
        finally
        {
            MainInterface.ownsGame = false;
        }
    }
}
