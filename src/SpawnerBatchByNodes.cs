/*
 * Spawns one object per child SpawnNode instead of fixed-size batches. On later batches it
 * respawns only at nodes that keep a cached, still-alive spawn, restoring that spawn's cached
 * scale and color. The node list is gathered once in Awake. StartGame resets every node before the
 * base start logic can spawn, and the DoCull message forwards to each node's Cull.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerBatchByNodes : SpawnerBatch
{
    public float chanceToSkipNode = 0.2f;
    private List<SpawnNode> spawnNodes;

    protected virtual void Awake()
    {
        spawnNodes = new List<SpawnNode>(transform.childCount);

        // Only direct children are visited, so nodes deeper in the hierarchy are ignored.
        foreach (Transform child in transform)
        {
            var node = child.GetComponent<SpawnNode>();
            if (null != node)
            {
                spawnNodes.Add(node);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Messenger.AddListener(gameObject, MsgKeys.DoCull, DoCull);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Messenger.RemoveListener(gameObject, MsgKeys.DoCull, DoCull);
    }

    protected override void OnStartGame()
    {
        // Nodes are reset first because base.OnStartGame can spawn a batch at once when there is
        // no timer.
        foreach (var node in spawnNodes)
        {
            node.Reset();
        }

        base.OnStartGame();
    }

    public void DoCull()
    {
        foreach (var node in spawnNodes)
        {
            node.Cull();
        }
    }

    /// <summary>
    /// Replaces the batch loop entirely, so m_BatchSize and the remaining-batch count are not used.
    /// m_IsActive still gates it through DoSpawn.
    /// </summary>
    protected override void SpawnBatch()
    {
        foreach (var node in spawnNodes)
        {
            // if it has already spawned once
            if (node.HasSpawnedOnce())
            {
                if (node.HasACachedSpawn() && node.IsAlive())
                {
                    // go ahead and spawn, since we have a cached set	
                    var theNextSpawn = SpawnAtPosition(node.transform.position, node.sortOrder);
                    if (null != theNextSpawn)
                    {
                        theNextSpawn.SetSpawnNode(node);

                        // The cached scale replaces any scale variance from SpawnAtPosition. The
                        // cached color is broadcast after the random preset color, so it wins.
                        theNextSpawn.transform.localScale = node.GetCachedScale();
                        var cachedColor = node.GetCachedColor();
                        Messenger<Color>.Broadcast(theNextSpawn.gameObject, MsgKeys.ApplyColor, ref cachedColor);
                        // store the last spawn to be killed
                        node.SetRecycledSpawnable(theNextSpawn);
                    }
                }

                continue;
            }

            Spawnable newSpawn = null;
            // Spawn a new one for this node	
            if (!ShouldSkipNode())
            {
                newSpawn = SpawnAtPosition(node.transform.position, node.sortOrder);
                if (null != newSpawn)
                {
                    newSpawn.SetSpawnNode(node);
                }
            }

            // Called even when the node was skipped or the spawn failed, in which case null is
            // passed.
            node.SetOriginalSpawnable(newSpawn);
        }
    }

    #region Helpers

    /// <summary>
    /// With 0.2, about one node in five is skipped. Zero or less never skips.
    /// </summary>
    private bool ShouldSkipNode()
    {
        if (chanceToSkipNode > 0)
        {
            var rnd = Random.Range(0f, 1f);
            if (rnd < chanceToSkipNode)
            {
                return true;
            }
        }

        return false;
    }

    #endregion
}
