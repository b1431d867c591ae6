using UnityEngine;

/// <summary>
/// What a Spawner checks before it spawns.
/// </summary>
public class Conditions : MonoBehaviour
{
    public bool AreConditionsMet()
    {
        return !GameManager.instance.IsGamePaused() && GameManager.instance.IsPlayerInControl();
    }
}
