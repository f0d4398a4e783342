using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class OilTests
{
    /// <summary>Seeds the stand-in's Random so that GridSystem hides the source at (1, 0, 2): the far end of the
    /// top row in front of x = -4.</summary>
    private static string PlayWithSourceAtFarEnd(params string[] lines)
    {
        var seed = Enumerable.Range(0, 1000).First(s =>
        {
            Random.InitState(s);
            return (Random.Range(0, 3), Random.Range(0, 2), Random.Range(0, 3)) == (1, 0, 2);
        });
        Random.InitState(seed);
        return Play(lines);
    }

    private static int Blocks => Find("DirtGrid").transform.GetComponentsInChildren<GridElement>(true).Length;
    private static float Oil => Get<ResourceContainer>("OilLevel").Amount;

    [Fact]
    public void TheShovelDigsBlocksInReachAndDiggingNextToTheSourceStartsTheOil()
    {
        var output = PlayWithSourceAtFarEnd(PickUp(0).Concat(new[] { Walk(-4), "Mouse0", "", "Vertical=-1 x10", "MouseY=-34", "Mouse0", "" }).ToArray());
        Assert.StartsWith("(1, 0, 2)", output);
        Assert.Equal(18, Blocks);

        Run("Vertical=1 x10", "Mouse0", "", "x10");
        Assert.Equal(17, Blocks);
        Assert.Null(Find("(1, 0, 0)"));
        Assert.Equal(0f, Oil);

        Run("MouseY=14", "Mouse0", "", "x50");
        Assert.Equal(16, Blocks);
        Near(1.04f, Oil);
        Near(-0.4f + 0.104f, At("OilLevel").y);
        Run("x500");
        Assert.Equal(10f, Oil);
        Near(0.6f, At("OilLevel").y);
    }

    [Fact]
    public void Bucket1ScoopsFromThePitAsMuchAsItHolds()
    {
        PlayWithSourceAtFarEnd(PickUp(0).Concat(PickUp(1)).Concat(new[] { Walk(-5), "MouseY=-34", "Mouse0", "" }).ToArray());
        var bucket = Get<ResourceContainer>("Bucket1");
        Assert.Equal(0f, bucket.Amount);

        Run("Alpha1", "Mouse0", "", "MouseY=14", "Mouse0", "", "x100", "Alpha2", "MouseY=-14", "Mouse0", "");
        Near(2.08f, bucket.Amount);
        Near(0.03f, Oil, 0.02f);

        Run("x400", "Mouse0", "");
        Near(5f, bucket.Amount);
        Near(3.1f, Oil, 0.05f);
    }
}
