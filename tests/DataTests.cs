/*
 * Checks the data layer without building a scene: MiniJsonObject reads with their fallbacks,
 * MiniJsonCompare's order, a MiniJsonArray entry edited and written back through a string round
 * trip, and the rules PlayerData keeps when saving. Play.Fresh is called only where PlayerData
 * needs an empty prefs file of its own.
 */
using System.Collections;
using Xunit;

/// <summary>The saved data and JSON rules the jobs rest on.</summary>
public class DataTests
{
    [Fact]
    public void MiniJsonObjectReadsEachFieldTypeAndFallsBack()
    {
        // count holds 12.7 and its int read gives 12, so an int read drops the fraction; big lies
        // beyond int range and is read back whole through the long read.
        var json = new MiniJsonObject("{\"name\":\"a\",\"count\":12.7,\"rate\":1.5,\"big\":5000000000,\"on\":true,\"inner\":{\"x\":3},\"list\":[{\"y\":4}]}");

        Assert.Equal("a", json.GetField("name", "none"));
        Assert.Equal(12, json.GetField("count", 0));
        Assert.Equal(1.5f, json.GetField("rate", 0f));
        Assert.Equal(5000000000L, json.GetField("big", 0L));
        Assert.True(json.GetField("on", false));
        Assert.Equal(3, json.GetJsonObject("inner").GetField("x", 0));
        Assert.Equal(4, json.GetJsonArray("list").Get(0).GetField("y", 0));

        // A missing key gives back the fallback passed in. GetJsonArray and GetJsonObject on a
        // missing key, or on a key holding a plain string, give an empty result rather than null,
        // so chained reads go on and end in the fallback.
        Assert.Equal("none", json.GetField("missing", "none"));
        Assert.Equal(7, json.GetField("missing", 7));
        Assert.False(json.GetField("missing", false));
        Assert.Equal(0, json.GetJsonArray("missing").Count);
        Assert.Equal(0, json.GetJsonArray("name").Count);
        Assert.Equal(9, json.GetJsonObject("missing").GetField("x", 9));
        Assert.Equal(8L, json.GetJsonObject("name").GetField("big", 8L));
        Assert.True(json.GetJsonObject("name").GetField("on", true));
        // Empty or unparsable text gives an array with no entries rather than a failure.
        Assert.Equal(0, new MiniJsonArray(string.Empty).Count);
        Assert.Equal(0, new MiniJsonArray("not json").Count);
    }

    [Fact]
    public void EntriesCompareByRapoLargestFirstAndEqualOnesAsEqual()
    {
        var two = new Hashtable { { "Rapo", 2 } };
        var five = new Hashtable { { "Rapo", "5" } };
        var compare = new MiniJsonCompare();

        // Rapo is compared as a number whether saved as an int or a string, and the larger one
        // sorts first: 5 against 2 gives -1, 2 against 5 gives 1.
        Assert.Equal(-1, compare.Compare(five, two));
        Assert.Equal(1, compare.Compare(two, five));
        Assert.Equal(0, compare.Compare(two, new Hashtable { { "Rapo", 2 } }));
    }

    [Fact]
    public void AnEntryChangedAndPutBackSurvivesARoundTrip()
    {
        // Entry 1 is changed and put back with AddObject at the same index; after the ToString
        // round trip it keeps coin, gains isGet and is unlocked, while entry 0 stays locked.
        var array = new MiniJsonArray("[{\"coin\":50,\"isLocked\":true},{\"coin\":100,\"isLocked\":true}]");
        MiniJsonObject day = array.Get(1);
        day.AddField("isLocked", false);
        day.AddField("isGet", true);
        array.AddObject(day, 1);

        var again = new MiniJsonArray(array.ToString());

        Assert.Equal(2, again.Count);
        Assert.True(again.Get(0).GetField("isLocked", false));
        Assert.False(again.Get(1).GetField("isLocked", true));
        Assert.True(again.Get(1).GetField("isGet", false));
        Assert.Equal(100, again.Get(1).GetField("coin", 0));
        Assert.IsType<Hashtable>(MiniJSON.jsonDecode(new MiniJsonObject(again.Get(1).GetHashTable).ToString()));
    }

    [Fact]
    public void PlayerDataKeepsItsRules()
    {
        Play.Fresh();

        // HIGHEST_SCORE only rises: the later, lower write of 4 leaves 10.
        PlayerData.HIGHEST_SCORE = 10;
        PlayerData.HIGHEST_SCORE = 4;
        Assert.Equal(10, PlayerData.HIGHEST_SCORE);

        // With nothing saved, an upgrade reads its default: 1.0 for COIN_MULTIPLIER, 5.0 for
        // GHOST. A saved 7.5 is read back until the upgrade is set inactive, and then the default
        // returns.
        Assert.Equal(1.0f, PlayerData.GetCurrentUpgradeValue("COIN_MULTIPLIER"));
        Assert.Equal(5.0f, PlayerData.GetCurrentUpgradeValue("GHOST"));
        PlayerData.SaveCurrentUpgradeValue("GHOST", 7.5f);
        Assert.Equal(7.5f, PlayerData.GetCurrentUpgradeValue("GHOST"));
        PlayerData.SetUpgradeActive("GHOST", false);
        Assert.Equal(5.0f, PlayerData.GetCurrentUpgradeValue("GHOST"));

        Assert.True(PlayerData.IsBirdPurchased("DAPPY"));
        Assert.False(PlayerData.IsBirdPurchased("PYRO"));

        // Each write appends the name and a comma to the list instead of replacing it.
        PlayerData.CompletedAchivements = "a";
        PlayerData.CompletedAchivements = "b";
        Assert.Equal("a,b,", PlayerData.CompletedAchivements);
    }
}
