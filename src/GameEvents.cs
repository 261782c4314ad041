/*
 * Scene-wide event hub. Awake publishes this instance through the static Current, so other scripts
 * can reach it only after that has run. Awake also clears SceneInfo.AlreadyLoading, which lets a
 * new scene load start. Each public method except EndDemo raises one event and passes its argument
 * on. Invoke with ?. makes a raise that has no subscribers do nothing.
 */
using UnityEngine;


public class GameEvents : MonoBehaviour
{
    public static GameEvents Current;
    public int maxBossSpawns = 16;
    /// <summary>
    /// Set in Awake at the same moment as Current, so a true value means Current is usable.
    /// </summary>
    public bool FinishedAwake;
    public int bossSpawnsKilled;


    public event System.Action<int> onPlayerEnter;

    public event System.Action<int> onPuzzleSolved;
    public event System.Action<int> onPlatformActivated;

    public event System.Action<NotificationMessage> onNotificationMessage;
    public event System.Action<NotificationMessage> onNotificationFadeInMessage;
    public event System.Action onNotificationFadeOutMessage;
    public event System.Action onSpikesToggle;

    private void Awake()
    {
        Current = this;
        FinishedAwake = true; //scuffed fix before could find Gameobject
        SceneInfo.AlreadyLoading = false;
    }

    #region PlayerInteract

    public void PositionPlayer(int id)
    {
        onPlayerEnter?.Invoke(id);
    }

    #endregion PlayerInteract

    #region Puzzle
    public void UnlockDoorOnPuzzleSolved(int id)
    {
        onPuzzleSolved?.Invoke(id);
    }
    #endregion Puzzle

    public void ShowGameNotification(NotificationMessage message)
    {
        onNotificationMessage?.Invoke(message);
    }
    public void FadeInNotification(NotificationMessage message)
    {
        onNotificationFadeInMessage?.Invoke(message);
    }
    public void FadeOutNotification()
    {
        onNotificationFadeOutMessage?.Invoke();
    }

    public void ActivatePlatform(int id)
    {
        onPlatformActivated?.Invoke(id);
    }

    public void EndDemo()
    {
        // This only counts kills. Nothing here compares the count with maxBossSpawns or raises an
        // event.
        bossSpawnsKilled += 1;
    }

    public void ToggleSpikes()
    {
        onSpikesToggle?.Invoke();
    }


}
