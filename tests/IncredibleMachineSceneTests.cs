/*
 * Plays the IncredibleMachine scene and checks its parts. A dragged part lands where it is dropped
 * and is drawn three sorting layers higher while it is held. Pushing the hand makes a click, moves
 * the hand and starts the ball, and after that parts can no longer be dragged. The magnet holds
 * the ball's height until it is switched off. The shape is highlighted only while the pointer is
 * over it.
 */
using UnityEngine;
using Xunit;

public class IncredibleMachineSceneTests
{
    /// <summary>
    /// Returns the sorting layer name of the named object's SpriteRenderer. Layer order is how
    /// these tests see a part being raised.
    /// </summary>
    static string Layer(string name) { return Play.Find(name).GetComponent<SpriteRenderer>().sortingLayerName; }

    [Fact]
    public void DraggedPartFollowsThePointerRaisedThreeLayersUntilReleased()
    {
        Play.Start("IncredibleMachine", "drag fan 1 -1");
        Vector3 at = Play.Find("fan").transform.position;
        // Checks that the drop point (1, -1) was reached, with 0.05 units of slack.
        Assert.True(Vector3.Distance(at, new Vector3(1, -1)) < 0.05f);
        Assert.Equal("foreground1", Layer("fan"));
        Assert.Equal("foreground2", Layer("fanBlade"));

        // The button is pressed and released by hand, with one frame each, so the raised layers
        // can be seen between the two steps. For example, fan goes from foreground1 to foreground4
        // and fanBlade from foreground2 to foreground5.
        Play.Do("hover fan");
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.Equal("foreground4", Layer("fan"));
        Assert.Equal("foreground5", Layer("fanBlade"));
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.Equal("foreground1", Layer("fan"));
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void PushedHandMovesStartsTheBallAndEndsDragging()
    {
        Play.Start("IncredibleMachine", "click hand", "wait 0.5");
        Assert.True(Play.Saw("sound: click"));
        Assert.True(Play.Find("hand").transform.position.x > -4);
        Assert.True(Play.Find("ball").transform.position.y < 3);

        // The machine is already running, so the drag must leave the plank at its place (-2, 0).
        Play.Do("drag plank 4 4");
        Assert.Equal(new Vector3(-2, 0), Play.Find("plank").transform.position);
    }

    [Fact]
    public void MagnetHoldsTheBallsHeightUntilSwitchedOff()
    {
        // The magnet is switched on before the hand starts the ball, so the ball is caught below 2
        // and its height does not change over the next 0.5 s.
        Play.Start("IncredibleMachine", "click magnetButton", "click hand", "wait 1.5");
        Assert.True(Play.Find("magnetButton/on").activeSelf);
        float held = Play.Find("ball").transform.position.y;
        Assert.True(held < 2);
        Play.Do("wait 0.5");
        Assert.Equal(held, Play.Find("ball").transform.position.y);

        // Switching off must let the ball fall more than one unit within a second, and must hide
        // the zone and both lights.
        Play.Do("click magnetButton", "wait 1");
        Assert.True(Play.Find("ball").transform.position.y < held - 1);
        Assert.False(Play.Find("magnetZone").activeSelf);
        Assert.False(Play.Find("light1").activeSelf || Play.Find("light2").activeSelf);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void ShapeHighlightsWhileThePointerIsOverIt()
    {
        Play.Start("IncredibleMachine", "hover shape");
        Assert.True(Play.Find("shapeHighlight").activeSelf);
        // The point (0, -2) is taken to be off the shape, so the highlight must go.
        Play.Do("point 0 -2");
        Assert.False(Play.Find("shapeHighlight").activeSelf);
    }
}
