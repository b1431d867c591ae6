/*
 * Counts down in fixed steps and calls DoSpawn on mySpawner each time the timer elapses, then
 * restarts. The first spawn waits m_InitialDelay. With m_pauseTimerWhileSpawnsAreAlive set, the
 * timer pauses after each spawn until Resume, which SpawnerBatch calls on despawn.
 */
using UnityEngine;

public class SpawnerTimer : MonoBehaviour
{

    public Spawner mySpawner;

    public float m_SpawnTimeInterval;
    public float m_InitialDelay = 0.0f;
    public bool m_pauseTimerWhileSpawnsAreAlive = false;
    protected Timer m_SpawnTimer;
    private bool paused = false;

    void Start()
    {
        Reset();
    }

    void FixedUpdate()
    {
        if (!paused && null != mySpawner)
        {
            m_SpawnTimer.Update(Time.deltaTime);
            if (m_SpawnTimer.GetIsElapsed())
            {
                mySpawner.DoSpawn();
                m_SpawnTimer.Reset();
                paused = m_pauseTimerWhileSpawnsAreAlive;
            }
        }
    }

    public void Resume()
    {
        paused = false;
    }

    /// <summary>
    /// Does not clear paused.
    /// </summary>
    public void Reset()
    {
        m_SpawnTimer = new Timer(m_SpawnTimeInterval, false);
        
        m_SpawnTimer.SetRemaining(m_InitialDelay);
    }
}
