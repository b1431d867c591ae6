/*
 * Keeps two flags that Conditions reads through the static instance: whether the game is paused
 * and whether the player is in control. Messenger listeners on this object update the flags. The
 * player-control flag starts false, turns true on StartPlayerControl and false again on EndGame.
 */
using UnityEngine;

/// <summary>
/// Holds the game camera and wave layer, and follows the pause and player-control messages sent to
/// its object.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Camera gameCamera;
    public LayerMask layerWaves;

    private bool isGamePaused = false;
    private bool isPlayerInControl = false;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The listeners are added here and removed in OnDisable, so a disabled manager stops tracking
    /// the messages and re-enabling it does not register them twice.
    /// </summary>
    void OnEnable()
    {
        Messenger<bool>.AddListener(gameObject, MsgKeys.GamePaused, OnGamePaused);
        Messenger.AddListener(gameObject, MsgKeys.StartPlayerControl, OnStartPlayerControl);
        Messenger.AddListener(gameObject, MsgKeys.EndGame, OnEndGame);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener(gameObject, MsgKeys.GamePaused, OnGamePaused);
        Messenger.RemoveListener(gameObject, MsgKeys.StartPlayerControl, OnStartPlayerControl);
        Messenger.RemoveListener(gameObject, MsgKeys.EndGame, OnEndGame);
    }

    /// <summary>
    /// The paused state comes by reference with the message and is copied as sent, so a later
    /// GamePaused with false unpauses.
    /// </summary>
    private void OnGamePaused(ref bool IsPaused)
    {
        isGamePaused = IsPaused;
    }

    private void OnStartPlayerControl()
    {
        isPlayerInControl = true;
    }

    private void OnEndGame()
    {
        isPlayerInControl = false;
    }

    public bool IsGamePaused()
    {
        return isGamePaused;
    }

    public bool IsPlayerInControl()
    {
        return isPlayerInControl;
    }
}
