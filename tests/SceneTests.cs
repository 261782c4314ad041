/*
 * Tests scene loading and event dispatch on top of the LevelTest base. The first test starts the
 * SceneInfo.LoadScene coroutine and checks its immediate effects. It then advances play to check
 * that the scene switch comes later. The second test attaches a recorder to each GameEvents event
 * and compares what was captured, in call order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : LevelTest
{
    [Fact]
    public void LoadSceneHidesThePlayerFadesAndLoadsAfterASecond()
    {
        GameObject player = Player;
        // StartCoroutine runs the coroutine up to its first yield, so the assertions below can see
        // its immediate effects without advancing any frames.
        GameEvents.Current.StartCoroutine(SceneInfo.LoadScene("Next", 3));
        Assert.False(player.activeSelf);
        Assert.True(GameObject.FindGameObjectWithTag("FadeToBlack").GetComponent<Image>().enabled);
        Assert.Equal(3, SceneInfo.LastPosition);
        // A second load overwrites LastPosition, so the last call's position wins.
        GameEvents.Current.StartCoroutine(SceneInfo.LoadScene("Next", 0));
        Assert.Equal(0, SceneInfo.LastPosition);

        // With this argument the active scene must still be "Level", so the switch has not
        // happened yet.
        Play("frames=49");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Play("");
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GameEventsRaiseEachEventWithItsValue()
    {
        GameEvents events = GameEvents.Current;
        var raised = new List<object>();
        var message = new NotificationMessage();
        events.onPlayerEnter += id => raised.Add(("enter", id));
        events.onPuzzleSolved += id => raised.Add(("puzzle", id));
        events.onPlatformActivated += id => raised.Add(("platform", id));
        events.onNotificationMessage += m => raised.Add(("show", m));
        events.onNotificationFadeInMessage += m => raised.Add(("fade in", m));
        events.onNotificationFadeOutMessage += () => raised.Add("fade out");
        events.onSpikesToggle += () => raised.Add("spikes");

        events.PositionPlayer(1);
        events.UnlockDoorOnPuzzleSolved(2);
        events.ActivatePlatform(3);
        events.ShowGameNotification(message);
        events.FadeInNotification(message);
        events.FadeOutNotification();
        events.ToggleSpikes();
        events.EndDemo();
        events.EndDemo();

        // Tuples compare by value, so the order and payload of every entry must match the order of
        // the calls above.
        Assert.Equal(new object[] { ("enter", 1), ("puzzle", 2), ("platform", 3), ("show", message), ("fade in", message), "fade out", "spikes" }, raised);
        // The expected count is 2 after the two EndDemo calls, which add nothing to the recorded
        // list.
        Assert.Equal(2, events.bossSpawnsKilled);
    }
}
