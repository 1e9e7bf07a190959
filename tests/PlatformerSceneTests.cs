/*
 * Plays the Platformer scene with keys held or tapped, and checks walking, jumping and landing,
 * then crouch-walking left, including the character's flip.
 */
using UnityEngine;
using Xunit;

public class PlatformerSceneTests
{
    [Fact]
    public void ArrowsMoveSpaceJumpsLeftControlCrouches()
    {
        Play.Start("Platformer", "hold RightArrow 0.5");
        Transform character = Play.Find("character").transform;
        // Holding RightArrow for 0.5 s must bring the character to about x = 1.
        Assert.Equal(1f, character.position.x, 1);

        Play.Do("key Space", "wait 0.1");
        Assert.True(character.position.y > -3.2f);
        Play.Do("wait 1.5");
        // After 1.5 s the character must be back on the ground at y = -3.5.
        Assert.Equal(-3.5f, character.position.y, 2);

        // Crouching walks at crouchSpeed (0.36) of the full speed.
        Play.Do("hold LeftControl+LeftArrow 0.5");
        Assert.Equal(-0.8f, character.position.x, 1);
        // Walking left flips the character through a negative x scale.
        Assert.Equal(-1f, character.localScale.x);
        Assert.Empty(Play.Errors());
    }
}
