using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class OilTests
{
    /// <summary>Seeds the stand-in's Random so that GridSystem hides the source at (1, 0, 2): the far end of the
    /// top row in front of x = -4.</summary>
    private static string PlayWithSourceAtFarEnd(System.Action extra, params string[] lines)
    {
        var seed = Enumerable.Range(0, 1000).First(s =>
        {
            Random.InitState(s);
            return (Random.Range(0, 3), Random.Range(0, 2), Random.Range(0, 3)) == (1, 0, 2);
        });
        Random.InitState(seed);
        return Play(extra, lines);
    }

    private static int Blocks => Find("DirtGrid").transform.GetComponentsInChildren<GridElement>(true).Length;
    private static float Oil => Get<ResourceContainer>("OilLevel").Amount;

    [Fact]
    public void TheShovelDigsBlocksInReachAndDiggingNextToTheSourceStartsTheOil()
    {
        // The Shovel lies with its Tool enabled, as a scene may leave a tool: it digs only once in hand.
        var output = PlayWithSourceAtFarEnd(() => Get<Shovel>("Shovel").enabled = true, Walk(-4), "MouseY=-34", "Mouse0", "", "MouseY=34", Walk(4));
        Assert.StartsWith("(1, 0, 2)", output);
        Assert.Equal(18, Blocks);

        Run(PickUp(0).Concat(new[] { Walk(-4), "Mouse0", "", "Vertical=-1 x10", "MouseY=-34", "Mouse0", "" }).ToArray());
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

    /// <summary>Shovel in slot 1, Bucket1 in slot 2, standing at the dirt.</summary>
    private static readonly string[] ToPit = PickUp(0).Concat(PickUp(1)).Concat(new[] { Walk(-5), "MouseY=-34", "Mouse0", "" }).ToArray();

    [Theory, InlineData(ResourceType.Oil), InlineData(ResourceType.Gas)]
    public void Bucket1ScoopsFromThePitAsMuchAsItHolds(ResourceType type)
    {
        PlayWithSourceAtFarEnd(() =>
        {
            foreach (var name in new[] { "OilLevel", "Bucket1" }) Get<ResourceContainer>(name).Set("resourceType", type);
        }, ToPit);
        var bucket = Get<ResourceContainer>("Bucket1");
        Assert.Equal(0f, bucket.Amount);

        Run("Alpha1", "Mouse0", "", "MouseY=14", "Mouse0", "", "x100", "Alpha2", "MouseY=-14", "Mouse0", "");
        Near(2.08f, bucket.Amount);
        Near(0.03f, Oil, 0.02f);

        Run("x400", "Mouse0", "");
        Near(5f, bucket.Amount);
        Near(5.16f, Oil, 0.05f);
        Run("Mouse0", "");
        Near(5.2f, Oil, 0.05f);
    }

    /// <summary>A full pit scooped twice into a Bucket1 that holds 20: of oil it takes both fills, of water none.</summary>
    [Theory, InlineData(ResourceType.Oil, 20f, 0f), InlineData(ResourceType.Water, 0f, 10f)]
    public void ABucketLargerThanThePitScoopsOnlyItsOwnResourceUntilItIsFull(ResourceType type, float bucketAmount, float pitAmount)
    {
        PlayWithSourceAtFarEnd(() => Get<ResourceContainer>("Bucket1").Set("capacity", 20f).Set("resourceType", type), ToPit);
        Run("Alpha1", "Mouse0", "", "MouseY=14", "Mouse0", "", "x600", "Alpha2", "MouseY=-14", "Mouse0", "", "x600", "Mouse0", "");
        Near(bucketAmount, Get<ResourceContainer>("Bucket1").Amount);
        Near(pitAmount, Oil, 0.05f);
    }
}
