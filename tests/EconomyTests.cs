/*
 * Tests the oil economy by playing scripted input. The player fetches the bucket, fills it at the
 * well mini-game, pours it into the oil container, sells the oil at the market and buys tools at
 * the shop. Each test calls Play to load a fresh scene and run a prefix of the shared step arrays,
 * then continues the same session with Run. It asserts on the printed log and on scene objects
 * looked up by name. Each step array extends the one above it, and static initializers run in text
 * order, so moving Well above ToWell would make it read null.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class EconomyTests
{
    // Holding the Bucket at the well, then dragging the well's bucket into the water and out at the exit.
    private static readonly string[] ToWell = PickUp(2).Append(Walk(4)).ToArray();
    private static readonly string[] Well = ToWell.Concat(new[]
        { "Mouse0", "", "Mouse0 @960,540", "Mouse0 @960,166 x2", "Mouse0 @960,914 x2", "" }).ToArray();
    /// <summary>
    /// Each Walk(2) adds two units, so Store ends at x = 8 and Sell at x = 10. The shop test's
    /// Walk(2) then reaches x = 12, where the bought tools appear.
    /// </summary>
    private static readonly string[] Store = Well.Concat(new[] { Walk(2), "Mouse0", "" }).ToArray();
    private static readonly string[] Sell = Store.Concat(new[] { Walk(2), "Interact", "click Sell", "Interact", "" }).ToArray();

    [Fact]
    public void TheWellFillsTheHeldBucketWithOil()
    {
        var output = Play(ToWell.Append("Mouse0").ToArray());
        // Play returns everything printed since the load, so EndsWith checks only that the last
        // lines are the switch into the well.
        Assert.EndsWith("[camera] WellCamera\n[cursor] None\n", output);
        Assert.False(Find("Player").activeSelf);

        output = Run("", "Mouse0 @960,540", "Mouse0 @960,166 x2");
        Assert.True(Find("WellBucketWater").activeSelf);
        // Mid-drag the water is shown but the bucket is still empty, so filling happens only on
        // leaving at the exit.
        Assert.Equal(0f, Get<Bucket>("Bucket").Amount);

        output = Run("Mouse0 @960,914 x2", "");
        Assert.Equal("[camera] PlayerCamera\n[cursor] Locked\n", output);
        Assert.True(Find("Player").activeSelf);
        Assert.Equal((ResourceType.Oil, 10f), (Get<Bucket>("Bucket").Type, Get<Bucket>("Bucket").Amount));

        // A further click after leaving prints nothing, so a filled bucket starts no second well
        // session.
        Assert.Equal("", Run("Mouse0", ""));
    }

    [Fact]
    public void AToolsClickReachesTheWellThroughAVolumeOnAnotherLayer()
    {
        // The action runs before the scene loads and adds a trigger box at the well's x. The click
        // must still pass through it and open the well.
        var output = Play(() => Graybox.Box<BoxCollider>(Graybox.Obj("Zone", new Vector3(6, 1, 1.5f)), new Vector3(1, 2, 0.5f)).isTrigger = true,
            ToWell.Append("Mouse0").ToArray());
        Assert.EndsWith("[camera] WellCamera\n[cursor] None\n", output);
    }

    [Fact]
    public void EscapeLeavesTheWellWithoutFilling()
    {
        var output = Play(ToWell.Concat(new[] { "Mouse0", "Escape" }).ToArray());
        Assert.EndsWith("[camera] WellCamera\n[cursor] None\n[camera] PlayerCamera\n[cursor] Locked\n", output);
        Assert.True(Find("Player").activeSelf);
        Assert.False(Find("WellBucket").activeSelf);
        Assert.Equal(0f, Get<Bucket>("Bucket").Amount);
    }

    [Fact]
    public void TheOilContainerStoresTheBucketsOilOnce()
    {
        var output = Play(Store);
        // The container's text jumps from 0 to the bucket's full 10 in one click, and the bucket
        // is emptied. The second click printing nothing shows the oil is stored only once.
        Assert.EndsWith("[text] OilText: 10\n", output);
        Assert.Equal(0f, Get<Bucket>("Bucket").Amount);
        Assert.Equal("", Run("Mouse0", ""));
    }

    [Fact]
    public void APressOpensTheMarketWhichSellsAllOilAt30UntilTheNextPress()
    {
        var output = Play(Store.Concat(new[] { Walk(2), "Interact", "" }).ToArray());
        Assert.EndsWith("[panel] MarketPanel shown\n[cursor] None\n", output);
        // All 10 stored oil sells at 30 each, giving 10 × 30 = 300 money.
        Assert.Equal("[text] OilText: 0\n[text] MoneyText: 300\n", Run("click Sell"));
        Assert.Equal("[panel] MarketPanel hidden\n[cursor] Locked\n", Run("Interact"));
        // After the closing press, the Sell button is no longer clickable and says so.
        Assert.Equal("[click] Sell cannot be clicked\n", Run("", "click Sell"));
    }

    [Fact]
    public void TheShopSellsAToolForMoneyWhileThePlayerIsFrozen()
    {
        var output = Play(Sell.Concat(new[] { Walk(2), "Interact" }).ToArray());
        Assert.Contains("OPEN\n[text] Row1Name: Shovel\n[text] Row1Amount: 1\n[text] Row1Price: 100.00\n" +
                        "[text] Row2Name: HandDrill\n[text] Row2Amount: 1\n[text] Row2Price: 500.00\n[panel] ShopPanel shown\n", output);
        var player = At("Player");
        // Interact is held on every frame while the shop is open. Five frames of walk and turn
        // input must leave position and yaw unchanged.
        Run("Interact Vertical=1 MouseX=30 x5");
        Assert.Equal(player, At("Player"));
        Assert.Equal(0f, Find("Player").transform.eulerAngles.y);

        // Money steps 300 → 200 → 100, so a Shovel costs 100. The HandDrill at 500 is refused
        // silently.
        Assert.Equal("[text] MoneyText: 200\n", Run("Interact click Buy1"));
        Assert.Equal("[text] MoneyText: 100\n", Run("Interact click Buy1"));
        Assert.Equal("", Run("Interact click Buy2"));
        var bought = Host.SceneObjects.Where(o => o.name.StartsWith("Shop") && o.GetComponent<Tool>() != null).ToList();
        Assert.Equal(new[] { "ShopShovel", "ShopShovel" }, bought.Select(o => o.name));
        // Both bought shovels spawn at the shop's spot, x = 12, rather than in the inventory.
        Assert.All(bought, o => Assert.Equal(new Vector3(12, 0.3f, 1.5f), o.transform.position));

        Assert.Equal("[panel] ShopPanel hidden\n[cursor] Locked\n", Run("Interact Escape"));
        Run("", "Vertical=1 x5");
        Near(player.z + 1, At("Player").z);
        Assert.Contains("[panel] ShopPanel shown", Run("Vertical=-1 x5", "Interact"));
        // The panel is shown only while Interact is held: releasing it on an empty frame hides the
        // panel just as Escape does.
        Assert.Equal("[panel] ShopPanel hidden\n[cursor] Locked\n", Run(""));
        // Looking down 34 and interacting picks up one of the bought shovels, which lands in slot
        // 2 under its spawned name.
        Assert.Contains("[text] Slot2Text: ShopShovel\n", Run("MouseY=-34", "Interact", "", "Mouse0", ""));
    }
}
