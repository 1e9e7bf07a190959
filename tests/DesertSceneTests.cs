/*
 * Calls DesertController through command strings: the name lookup is case-sensitive and gives null
 * when nothing matches, and SetActiveStarOrPlanet with 1 shows the planet child and hides the
 * star.
 */
using Xunit;

public class DesertSceneTests
{
    [Fact]
    public void ItemIsFoundByItsExactNameOnly()
    {
        Play.Start("Desert", "call desert DesertController.GetItemByName camel",
            "call desert DesertController.GetItemByName Camel", "call desert DesertController.GetItemByName unicorn");
        Assert.Equal(new[] { "= camel", "= null", "= null" }, Play.Lines.FindAll(l => l.StartsWith("=")));
    }

    [Fact]
    public void StarOrPlanetChildIsShown()
    {
        Play.Start("Desert", "call desert DesertController.SetActiveStarOrPlanet palm 1");
        Assert.True(Play.Find("palm/planet").activeSelf);
        Assert.False(Play.Find("palm/star").activeSelf);
    }
}
