/*
 * Checks spawners built by the shared Spawner helper. It covers placement at the origin or at the
 * spawner, pooling and reuse under a cap, and a free-spot search inside the spawner's box clear of
 * walls and the camera's view, with scale and colour variance. It also covers batches, per-node
 * spawns with skips and culls, timers with delays and pauses, and a spawnable's damage, despawn
 * and reset.
 */
using System.Linq;
using DarkTonic.CoreGameKit;
using UnityEngine;
using Xunit;

public class SpawnTests : SceneTest
{
    [Fact]
    public void Spawner_SpawnsPooledCopies_NeverPastTheCap()
    {
        var spawner = Spawner<Spawner>(2);
        spawner.transform.position = new Vector3(3f, 4f, 0f);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.StartGame);
        var first = Alive(spawner).Single();
        // Before spawnAtLocalOrigin is set, the first spawn lands at the world origin, not at (3,
        // 4).
        Assert.Equal(Vector3.zero, first.transform.position);

        // With spawnAtLocalOrigin on, a spawn lands on the spawner at (3, 4).
        spawner.spawnAtLocalOrigin = true;
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        // The third spawn request is refused by the cap of 2.
        Assert.Equal(2, Alive(spawner).Length);
        Assert.Equal(new Vector3(3f, 4f, 0f), Alive(spawner)[1].transform.position);

        first.Despawn();
        spawner.DoSpawn();
        Assert.Equal(2, Alive(spawner).Length);
        // The despawned copy is reused rather than a new one being made.
        Assert.True(first.gameObject.activeSelf);
    }

    [Fact]
    public void Spawner_FindsAFreeSpot_AppliesVarianceAndColor_WhenConditionsAreMet()
    {
        var gameManager = Managers();
        var spawner = Spawner<Spawner>(10);
        // Spawn area: x from -20 to 20, y from -5 to 5.
        spawner.gameObject.AddComponent<BoxCollider>().size = new Vector3(40f, 10f, 1f);
        spawner.m_PreRandomPosition = true;
        spawner.m_CollisionFilter = 1 << 8;
        var wall = new GameObject("Wall", typeof(BoxCollider)) { layer = 8 };
        wall.GetComponent<BoxCollider>().size = new Vector3(20f, 10f, 10f);
        // The wall covers x from 0 to 20 on layer 8, the layer in the collision filter.
        wall.transform.position = new Vector3(10f, 0f, 0f);
        spawner.m_CameraToSpawnAwayFrom = Make<Camera>();
        spawner.m_CameraToSpawnAwayFrom.transform.position = new Vector3(-10f, 0f, -10f);
        // At 16:9 the view spans x from about -11.78 to -8.22 and y from -1 to 1; spawns must stay
        // out of it.
        spawner.m_CameraToSpawnAwayFrom.orthographicSize = 1f;
        spawner.applyScaleVariance = true;
        // Scale (2, 3, 1) makes each spawn's unit box 2 wide, so a centre at x ≤ -1 keeps it clear
        // of the wall.
        spawner.minScaleFactor = spawner.maxScaleFactor = new Vector3(2f, 3f, 1f);
        spawner.dynamicColorPresets = Make<ColorPresets>();
        spawner.dynamicColorPresets.colors = new[] { new Color(1f, 0f, 0f) };
        // With these Conditions nothing spawns until StartPlayerControl.
        spawner.spawnerConditions = Make<Conditions>();

        spawner.DoSpawn();
        Assert.Empty(Alive(spawner));

        Messenger.Broadcast(gameManager.gameObject, MsgKeys.StartPlayerControl);
        for (int i = 0; i < 6; i++)
        {
            spawner.DoSpawn();
        }
        Assert.Equal(6, Alive(spawner).Length);
        foreach (var spawn in Alive(spawner))
        {
            Vector3 at = spawn.transform.position;
            Assert.True(at.x <= -1f && at.x >= -20f && at.y >= -5f && at.y <= 5f);
            // A margin around the camera's view that no spawn centre may enter.
            Assert.False(at.x > -12.25f && at.x < -7.75f && at.y > -1.45f && at.y < 1.45f);
            Assert.Equal(new Vector3(2f, 3f, 1f), spawn.transform.localScale);
            // The single preset colour reaches each spawn through Probe's ApplyColor listener.
            Assert.Equal(new Color(1f, 0f, 0f), spawn.GetComponent<Probe>().color);
        }
    }

    [Fact]
    public void SpawnerBatch_SpawnsItsBatches_ThenRunsOut_AndNotWhileAIIsDisabled()
    {
        var spawner = Spawner<SpawnerBatch>(10);
        spawner.m_BatchSize = 2;
        spawner.m_NumBatchesToSpawn = 3;
        // While AI spawning is off, StartGame spawns nothing.
        spawner.SetAISpawningEnabled(false);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.StartGame);
        Assert.Empty(Alive(spawner));

        spawner.SetAISpawningEnabled(true);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        // Three batches of two; the fourth request finds none left.
        Assert.Equal(6, Alive(spawner).Length);

        spawner.m_NumBatchesToSpawn = -1;
        Messenger.Broadcast(spawner.gameObject, MsgKeys.StartGame);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        // With -1 batches, spawning goes on and stops at the cap of 10.
        Assert.Equal(10, Alive(spawner).Length);
    }

    [Fact]
    public void SpawnerBatch_TimerDrivesBatches_AndADespawnResumesIt()
    {
        var spawner = Spawner<SpawnerBatch>(2);
        spawner.m_BatchSize = 2;
        spawner.m_NumBatchesToSpawn = -1;
        spawner.m_Timer = Timer(spawner, 0.5f);
        spawner.m_Timer.m_pauseTimerWhileSpawnsAreAlive = true;
        Messenger.Broadcast(spawner.gameObject, MsgKeys.StartGame);
        // With a timer assigned, StartGame spawns nothing at once.
        Assert.Empty(Alive(spawner));

        // One frame brings the first batch of two.
        Step();
        Assert.Equal(2, Alive(spawner).Length);

        Alive(spawner)[0].Despawn();
        Alive(spawner)[0].Despawn();
        // Despawning both resumes the paused timer, and half a second, two frames, brings a new
        // batch.
        Step(2);
        Assert.Equal(2, Alive(spawner).Length);
    }

    [Fact]
    public void SpawnerBatchByNodes_SpawnsAtEachNode_RecyclesWithCachedLooks_AndCulls()
    {
        var spawner = Spawner<SpawnerBatchByNodes>(10, 3);
        spawner.chanceToSkipNode = 0f;
        spawner.applyScaleVariance = true;
        spawner.minScaleFactor = spawner.maxScaleFactor = new Vector3(3f, 3f, 3f);
        spawner.dynamicColorPresets = Make<ColorPresets>();
        spawner.dynamicColorPresets.colors = new[] { new Color(1f, 0f, 0f) };

        Messenger.Broadcast(spawner.gameObject, MsgKeys.StartGame);
        // One spawn at each of the three nodes.
        Assert.Equal(new[] { 0f, 1f, 2f }, Alive(spawner).Select(s => s.transform.position.x).OrderBy(x => x));

        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoCull);
        Assert.Empty(Alive(spawner));

        spawner.dynamicColorPresets.colors = new[] { new Color(0f, 0f, 1f) };
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        Assert.Equal(3, Alive(spawner).Length);
        // Recycled copies keep the scale and the red colour from their first spawn, not the new
        // blue preset.
        Assert.All(Alive(spawner), s => Assert.Equal(new Vector3(3f, 3f, 3f), s.transform.localScale));
        Assert.All(Alive(spawner), s => Assert.Equal(new Color(1f, 0f, 0f), s.GetComponent<Probe>().color));
    }

    [Fact]
    public void SpawnerBatchByNodes_ASkippedNodeStaysEmpty()
    {
        var spawner = Spawner<SpawnerBatchByNodes>(10, 1);
        spawner.chanceToSkipNode = 1f;
        spawner.spawnOnGameStart = false;

        Messenger.Broadcast(spawner.gameObject, MsgKeys.StartGame);
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        spawner.chanceToSkipNode = 0f;
        Messenger.Broadcast(spawner.gameObject, MsgKeys.DoSpawn);
        // The node was skipped, and once skipped it stays empty even with no chance to skip.
        Assert.Empty(Alive(spawner));
    }

    [Fact]
    public void SpawnerTimer_WaitsTheInitialDelay_ThenSpawnsEachInterval()
    {
        var spawner = Spawner<Spawner>(10);
        Timer(spawner, 0.5f).m_InitialDelay = 1f;

        // 0.75 s, inside the 1 s initial delay.
        Step(3);
        Assert.Empty(Alive(spawner));
        // At 1 s the first spawn comes; after that, each 0.5 s (two frames) adds one.
        Step(1);
        Assert.Single(Alive(spawner));
        Step(2);
        Assert.Equal(2, Alive(spawner).Length);
    }

    [Fact]
    public void SpawnerTimer_PausedAfterASpawn_UntilResumed()
    {
        var spawner = Spawner<Spawner>(10);
        var timer = Timer(spawner, 0.5f);
        timer.m_pauseTimerWhileSpawnsAreAlive = true;

        // One second would hold two 0.5 s intervals, but the timer pauses after the first spawn
        // while that spawn lives.
        Step(4);
        Assert.Single(Alive(spawner));
        // Resume restarts it, and two frames bring the second.
        timer.Resume();
        Step(2);
        Assert.Equal(2, Alive(spawner).Length);
    }

    [Fact]
    public void Spawnable_TakesDamage_DespawnsWithItsSpawner_AndReturnsToThePool()
    {
        var spawner = Spawner<Spawner>(5);
        var prefab = spawner.m_SpawnablePrefabs[0];
        prefab.startingHitPoints = 4;
        prefab.m_DeathEffect = EffectPrefab();
        var listener = new GameObject("Listener");
        Spawnable damaged = null;
        GameObject despawnedBy = null;
        Messenger<Spawnable>.AddListener(listener, MsgKeys.SpawnableDamaged, (ref Spawnable s) => damaged = s);
        Messenger<GameObject, GameObject>.AddListener(listener, MsgKeys.SpawnableDespawned, (ref GameObject s, ref GameObject by) => despawnedBy = by);

        spawner.DoSpawn();
        var spawned = Alive(spawner).Single();
        Assert.Equal(1, spawned.GetComponent<Probe>().spawns);
        // 4 hit points less 1 leaves 3, which is 0.75 of the start.
        Assert.Equal(3, spawned.DoDamage(1));
        Assert.Same(spawned, damaged);
        Assert.Equal(0.75f, spawned.GetHitPointsAsPercent());

        spawned.Despawn();
        // The despawn message names the spawner's object as the one that despawned it.
        Assert.Same(spawner.gameObject, despawnedBy);
        Assert.False(spawned.gameObject.activeSelf);
        // The death effect is expected under the despawned object.
        Assert.Equal(1, Effects(spawned));

        spawner.DoSpawn();
        Assert.Same(spawned, Alive(spawner).Single());
        // The same pooled copy comes back with its hit points reset to 4.
        Assert.Equal(4, spawned.GetHitPoints());
        Messenger.Broadcast(spawned.gameObject, MsgKeys.EndGame);
        Assert.Empty(Alive(spawner));
        // EndGame despawns it again without a second death effect under it.
        Assert.Equal(1, Effects(spawned));
    }

    private static SpawnerTimer Timer(Spawner spawner, float interval)
    {
        // The timer sits on the spawner's own object and drives it through mySpawner.
        var timer = spawner.gameObject.AddComponent<SpawnerTimer>();
        timer.mySpawner = spawner;
        timer.m_SpawnTimeInterval = interval;
        return timer;
    }
}
