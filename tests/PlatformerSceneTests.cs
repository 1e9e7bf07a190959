using UnityEngine;
using Xunit;

public class PlatformerSceneTests
{
    [Fact]
    public void ArrowsMoveSpaceJumpsLeftControlCrouches()
    {
        Play.Start("Platformer", "hold RightArrow 0.5");
        Transform character = Play.Find("character").transform;
        Assert.Equal(1f, character.position.x, 1);

        Play.Do("key Space", "wait 0.1");
        Assert.True(character.position.y > -3.2f);
        Play.Do("wait 1.5");
        Assert.Equal(-3.5f, character.position.y, 2);

        Input.SetKey(KeyCode.LeftControl, true);
        Play.Do("hold LeftArrow 0.5");
        Assert.True(character.GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>().crouching);
        Input.SetKey(KeyCode.LeftControl, false);
        Assert.Equal(-0.8f, character.position.x, 1);
        Assert.Equal(-1f, character.localScale.x);
        Assert.Empty(Play.Errors());
    }
}
