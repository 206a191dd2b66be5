/*
 * Events (JOBS 22): CustomEvent's On/Off/Emit with arguments, and GameEvents' current hub.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the two event hubs. CustomEvent passes Emit's arguments as one object array to each
/// handler registered with On until Off removes it. GameEvents.current, set up once a GameEvents
/// component is added, raises onFoodDelivered when FoodDelivered is called.
/// </summary>
public class EventTests : GameTest
{
    [Fact]
    public void CustomEventDeliversArgumentsUntilOff()
    {
        Launch();
        object[] got = null;
        int calls = 0;
        System.Action<object[]> handler = args => { got = args; calls++; };
        CustomEvent.Instance.On("Test", handler);
        CustomEvent.Instance.Emit("Test", 1, "two");
        // After Off, the Emit with 3 reaches no handler, so calls stays 1 and got keeps the first
        // arguments.
        CustomEvent.Instance.Off("Test", handler);
        CustomEvent.Instance.Emit("Test", 3);
        Assert.Equal(1, calls);
        Assert.Equal(new object[] { 1, "two" }, got);
    }

    [Fact]
    public void GameEventsCurrentRaisesFoodDelivered()
    {
        Launch();
        new GameObject("Events").AddComponent<GameEvents>();
        int delivered = 0;
        GameEvents.current.onFoodDelivered += () => delivered++;
        GameEvents.current.FoodDelivered();
        Assert.Equal(1, delivered);
    }
}
