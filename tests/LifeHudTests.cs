/*
 * Checks that LifeHUD.decreaseLifes counts the lives down and hides one icon from the end of lifes
 * each time. With three icons, the calls return 2, 1 and 0 and hide icons[2], icons[1] and
 * icons[0] in that order.
 */
using EduUtils.GameUtil;
using UnityEngine;
using Xunit;

public class LifeHudTests
{
    [Fact]
    public void DecreaseLifesCountsDownAndHidesOneIconEachTime()
    {
        Engine.Reset();
        GameObject[] icons = { new GameObject("life1"), new GameObject("life2"), new GameObject("life3") };
        LifeHUD hud = new GameObject("lifeHud").AddComponent<LifeHUD>();
        hud.lifes = icons;

        Assert.Equal(2, hud.decreaseLifes());
        Assert.False(icons[2].activeSelf);
        Assert.True(icons[1].activeSelf);
        Assert.Equal(1, hud.decreaseLifes());
        Assert.False(icons[1].activeSelf);
        Assert.Equal(0, hud.decreaseLifes());
        Assert.False(icons[0].activeSelf);
    }
}
