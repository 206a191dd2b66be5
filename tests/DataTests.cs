/*
 * Saved data (JOBS 17): LocalCache stores every value encrypted in PlayerPrefs and reads it back,
 * also in a later launch; StringExt's hex pair carries EncryptHelper's DES strings.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void ValuesRoundTripEncryptedAcrossLaunches()
    {
        Launch();
        LocalCache.SetInt("Coins", 42);
        LocalCache.SetList("Ids", new List<int> { 1, 2 });
        Assert.DoesNotContain("42", PlayerPrefs.GetString("Coins"));
        Launch();
        Assert.Equal(42, LocalCache.GetInt("Coins"));
        Assert.Equal(new List<int> { 1, 2 }, LocalCache.GetList<int>("Ids"));
        Assert.Equal(7, LocalCache.GetInt("Missing", 7));
    }

    [Fact]
    public void DesPairRoundTripsThroughHex()
    {
        string hex = EncryptHelper.EncryptForDES("hello", "8bytekey");
        Assert.Matches("^[0-9a-fA-F]+$", hex);
        Assert.Equal("hello", EncryptHelper.DecryptForDES(hex, "8bytekey"));
    }
}
