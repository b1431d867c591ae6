/*
 * Exposes a debug-mode flag through a static instance that Awake sets.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
    public static DebugManager instance;

    public bool debugMode = false;

    void Awake()
    {
        instance = this;
    }
}
