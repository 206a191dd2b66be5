/*
 * Helpers (JOBS 24): MathEx's number formats, polygon test, weighted pick and rounding,
 * RandomName's padding, ColorEx's colour strings and ListPool's reuse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the static helpers directly, outside the engine, except for ListPool, which is reached by
/// reflection through the assembly that holds CircleOutline. The cases pin down how numbers are
/// shortened and rounded, how zero weights are skipped in random picks, and the exact shape of
/// generated names.
/// </summary>
public class HelperTests : GameTest
{
    [Fact]
    public void MathExFormatsTestsAndPicks()
    {
        Assert.Equal("999", MathEx.FormatLong(999));
        Assert.Equal("1.2M", MathEx.FormatLong(1234567));
        // 123456 gives 123.4K rather than 123.5K, so the shown digit is cut off, not rounded.
        Assert.Equal("123.4K", MathEx.FormatLong(123456));
        Assert.Equal("12.3K", MathEx.FormatFloat(12345.6f));
        Assert.Equal("5.0B", MathEx.FormatFloat(5e9f));
        Assert.Equal("5.0B", MathEx.FormatDouble(5e9));
        var square = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
        Assert.True(MathEx.IsPointInPolygon(new Vector2(1, 1), square));
        Assert.False(MathEx.IsPointInPolygon(new Vector2(3, 1), square));
        // The point lies above the square's top edge at y = 2.
        Assert.False(MathEx.IsPointInPolygon(new Vector2(1, 2.5f), square));
        // With weights 1, 0 and 3, index 1 is never picked and index 2 should come up about 3/4 of
        // 400 = 300 times; 250 to 350 allows for chance.
        var picks = Enumerable.Range(0, 400).Select(i => MathEx.RandomByWeight(new[] { 1f, 0, 3 }, w => w)).ToList();
        Assert.DoesNotContain(1, picks);
        Assert.InRange(picks.Count(p => p == 2), 250, 350);
        for (int i = 0; i < 20; i++)
            Assert.Equal(new[] { 0, 2 }, MathEx.RandomListByWeight(new[] { 1f, 0, 1 }, 2, w => w).OrderBy(p => p));
        Assert.Equal(3.14f, MathEx.FixedDecimal(3.14159f), 4);
        // One digit turns -1.23 into -1.3, below the nearest value -1.2, so negative values move
        // down.
        Assert.Equal(-1.3f, MathEx.FixedDecimal(-1.23f, 1), 4);
    }

    [Fact]
    public void RandomNamesArePaddedToLength()
    {
        for (int i = 0; i < 50; i++)
        {
            Assert.Matches("^[A-Z][a-z]+[0-9]*$", RandomName.Generate(8));
            // Names shorter than the asked length get digits added until they reach exactly 8
            // characters.
            Assert.Equal(8, RandomName.Generate(8).Length);
            Assert.Matches("^[A-Z][a-z]+$", RandomName.Generate(3));
            // With no length, a name is two capitalised words.
            Assert.Matches("^[A-Z][a-z]+ [A-Z][a-z]+$", RandomName.Generate());
        }
    }

    [Fact]
    public void ColorExParsesHtml()
    {
        Assert.Equal(new Color(1, 0x88 / 255f, 0, 1), ColorEx.Color16("#FF8800"));
        // The fourth hex pair of an 8-digit colour is alpha.
        Assert.Equal(0x80 / 255f, ColorEx.Color16("#00000080").a, 4);
    }

    [Fact]
    public void ListPoolHandsBackClearedLists()
    {
        var pool = typeof(CircleOutline).Assembly.GetType("ListPool`1").MakeGenericType(typeof(int));
        var list = (List<int>)pool.GetMethod("Get").Invoke(null, null);
        list.Add(5);
        pool.GetMethod("Release").Invoke(null, new object[] { list });
        // Release empties the list, and the next Get hands the same list back. The Get after that
        // finds the pool empty and makes a new one.
        Assert.Empty(list);
        Assert.Same(list, pool.GetMethod("Get").Invoke(null, null));
        Assert.NotSame(list, pool.GetMethod("Get").Invoke(null, null));
    }
}
