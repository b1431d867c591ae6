/*
 * Extends Spawner to spawn in batches of m_BatchSize, for a limited or unlimited number of
 * batches. Batches are paced either by an attached SpawnerTimer or by outside DoSpawn calls.
 * StartGame resets the batch count and timer, and despawns resume a timer that paused while spawns
 * were alive.
 */
using UnityEngine;

public class SpawnerBatch : Spawner
{
    [Header("Batching")]
    public bool m_IsActive = true;
    /// <summary>
    /// A negative value means unlimited batches, because SpawnBatch spawns while the count is
    /// nonzero and decrements it only while positive. With 3, three DoSpawn calls spawn and later
    /// calls do nothing until Reset.
    /// </summary>
    public int m_NumBatchesToSpawn = 1;
    public int m_BatchSize = 1;
    public SpawnerTimer m_Timer;

    protected int numRemainingBatchesToSpawn;

    #region Unity Functions
    public void SetAISpawningEnabled(bool IsEnabled)
    {
        m_IsActive = IsEnabled;
    }

    public void OnSetAISpawningEnabled(ref bool IsEnabled)
    {
        m_IsActive = IsEnabled;
    }

    protected override void OnStartGame()
    {
        if (spawnOnGameStart)
        {
            Reset();
        }
    }
    
    protected override void OnSpawnableDespawned(ref GameObject Spawnable, ref GameObject SpawnerOrigin)
    {
        base.OnSpawnableDespawned(ref Spawnable, ref SpawnerOrigin);

        // Compares with the raw m_MaxNumberAlive, not the clamped value SpawnAtPosition uses.
        if (m_NumSpawnablesAlive < m_MaxNumberAlive && null != m_Timer)
        {
            m_Timer.Resume();
        }

    }
    #endregion

    #region Public Functions
    public override void DoSpawn()
    {
        m_NumSpawnCalls++;
        // The call is counted even while inactive.
        if (m_IsActive)
            SpawnBatch();
    }

    protected virtual void SpawnBatch()
    {
        if (numRemainingBatchesToSpawn != 0)
        {
            for (int ii = 0; ii < m_BatchSize; ii++)
            {
                Spawn();
            }
        }

        if (numRemainingBatchesToSpawn > 0)
        {
            numRemainingBatchesToSpawn--;
        }
    }

    protected virtual void Reset()
    {
        numRemainingBatchesToSpawn = m_NumBatchesToSpawn;
        m_NumSpawnCalls = 0;

        if (null != m_Timer)
        {
            m_Timer.Reset();
        }
        else
        {
            // Without a timer, the first batch spawns immediately.
            DoSpawn();
        }
    }
    #endregion
}
