/*
 * GetDescription gives an enum value's Description text, or the value's name when it has none; the
 * assembly attribute stops xUnit from running test classes in parallel.
 */
using System.ComponentModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExtensionsTests
{
    private enum Door
    {
        [Description("Locked for now")]
        Locked,
        Open
    }

    [Fact]
    public void GetDescriptionGivesTheDescriptionElseTheName()
    {
        Assert.Equal("Locked for now", Door.Locked.GetDescription());
        Assert.Equal("Open", Door.Open.GetDescription());
    }
}
