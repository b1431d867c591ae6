// The engine's part of a small scene, built in code: a timed spawner filling a pool, waves passing the
// player's wave counter, and the score panel climbing to the waves passed.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        var root = new GameObject("Scene");
        T Add<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = root.transform;
            return go.AddComponent<T>();
        }

        // The new object is active, so AddComponent runs Awake and OnEnable at once, setting
        // GameManager.instance and its listeners before the broadcasts.
        var gameManager = Add<GameManager>("GameManager");
        gameManager.gameCamera = gameManager.gameObject.AddComponent<Camera>();
        // Water is built-in layer 4, so the wave mask is 1 << 4 = 16, and each wave made below
        // goes on that layer.
        gameManager.layerWaves = 1 << LayerMask.NameToLayer("Water");
        Add<DataManager>("DataManager");
        Add<DebugManager>("DebugManager");

        var prefab = new GameObject("Obstacle", typeof(BoxCollider), typeof(Spawnable));
        // Inactive, so the template gets no Awake, Start or Update, and copies made from it start
        // inactive until activated.
        prefab.SetActive(false);
        var spawns = new GameObject("Spawns").transform;

        var spawner = Add<SpawnerBatch>("Spawner");
        spawner.m_SpawnablePrefabs = new[] { prefab.GetComponent<Spawnable>() };
        spawner.m_MaxNumberAlive = 4;
        spawner.m_NumBatchesToSpawn = -1;
        spawner.assignToParentTransform = spawns;
        spawner.m_Timer = spawner.gameObject.AddComponent<SpawnerTimer>();
        spawner.m_Timer.mySpawner = spawner;
        spawner.m_Timer.m_SpawnTimeInterval = 1.5f;

        var panel = Add<PanelScore>("PanelScore");
        panel.textScoreAmount = panel.gameObject.AddComponent<Text>();
        panel.rateOfChangePerSecond = 0.5f;
        panel.OnStartGame();
        var waveCounter = Add<WaveCounter>("WaveCounter");

        Messenger.Broadcast(root, MsgKeys.StartGame);
        Messenger.Broadcast(root, MsgKeys.StartPlayerControl);

        // 400 steps of 0.02 s run 8 s of game time: a wave every 100 steps (four in all) and a
        // status line every 50 steps (eight).
        for (int frame = 1; frame <= 8 * 50; frame++)
        {
            Engine.Step(0.02f);
            if (frame % 100 == 0)
            {
                // A wave flows past the player, and the physics engine reports it entering.
                var wave = new GameObject("Wave", typeof(BoxCollider), typeof(Wave)) { layer = LayerMask.NameToLayer("Water") };
                waveCounter.OnTriggerEnter(wave.GetComponent<Collider>());
            }
            if (frame % 50 == 0)
            {
                int alive = 0;
                // Despawned copies stay children of spawns while inactive, so only active ones
                // count.
                foreach (Transform spawn in spawns)
                {
                    alive += spawn.gameObject.activeSelf ? 1 : 0;
                }
                // Time.time is summed from 0.02 steps and can sit just under a whole second, and
                // F0 rounds it.
                Console.WriteLine("time {0:F0} s  spawns alive {1}  score {2}", Time.time, alive, panel.textScoreAmount.text);
            }
        }
    }
}
