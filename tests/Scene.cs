/*
 * Gives every test a fresh scene with an empty message registry, plus helpers that build in code
 * what scene files would hold. The helpers make objects with components, run fixed 0.25 s frames,
 * set up the three managers, build a spawner with a pooled prefab, and count live spawns and
 * effects. Probe answers the colour and spawn messages that spawners send.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine and the Messenger keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new scene and builds in code what a scene file would hold.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.LoadScene();
        // The registry is static and would otherwise keep the previous test's listeners.
        MessengerInternal.s_EventRegistry.Clear();
    }

    protected static T Make<T>(GameObject parent = null, params System.Type[] with) where T : Component
    {
        var go = new GameObject(typeof(T).Name, with);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        // A type listed in with is already on the object, so it is returned instead of being added
        // twice.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            // Four steps make one second of engine time.
            Engine.Step(0.25f);
        }
    }

    protected static GameManager Managers()
    {
        Make<DataManager>();
        Make<DebugManager>();
        return Make<GameManager>();
    }

    protected static T Spawner<T>(int cap, int nodes = 0) where T : Spawner
    {
        // Probe lets tests read each spawn's colour and spawn count; the prefab is kept inactive
        // as a template.
        var prefab = new GameObject("Rock", typeof(BoxCollider), typeof(Spawnable), typeof(Probe));
        prefab.SetActive(false);
        prefab.GetComponent<Spawnable>().colliderForValidSpawnPlacement = prefab.GetComponent<Collider>();
        var go = new GameObject("Spawner");
        for (int i = 0; i < nodes; i++)
        {
            // Nodes sit at x = 0, 1, 2 and so on under the spawner.
            Make<SpawnNode>(go).transform.position = new Vector3(i, 0f, 0f);
        }
        var spawner = go.AddComponent<T>();
        spawner.m_SpawnablePrefabs = new[] { prefab.GetComponent<Spawnable>() };
        spawner.m_MaxNumberAlive = cap;
        spawner.assignToParentTransform = new GameObject("Spawns").transform;
        return spawner;
    }

    protected static Spawnable[] Alive(Spawner spawner)
    {
        // Inactive children are filtered out, so despawned copies are not counted.
        return spawner.assignToParentTransform.GetComponentsInChildren<Spawnable>().Where(s => s.gameObject.activeSelf).ToArray();
    }

    protected static int Effects(Component target)
    {
        return target.GetComponentsInChildren<BasicEffect>().Length;
    }

    protected static BasicEffect EffectPrefab()
    {
        return new GameObject("Effect", typeof(BasicEffect)).GetComponent<BasicEffect>();
    }
}

/// <summary>
/// A tinted sprite on a spawnable: takes ApplyColor, answers GetColor and counts Spawn messages.
/// </summary>
public class Probe : MonoBehaviour
{
    public Color color = Color.white;
    public int spawns;

    void OnEnable()
    {
        // Registered on enable and removed on disable, so a despawned, inactive copy no longer
        // answers.
        Messenger<Color>.AddListener(gameObject, MsgKeys.ApplyColor, OnApplyColor);
        Messenger<Color>.AddListener(gameObject, MsgKeys.GetColor, OnGetColor);
        Messenger.AddListener(gameObject, MsgKeys.Spawn, OnSpawn);
    }

    void OnDisable()
    {
        Messenger<Color>.RemoveListener(gameObject, MsgKeys.ApplyColor, OnApplyColor);
        Messenger<Color>.RemoveListener(gameObject, MsgKeys.GetColor, OnGetColor);
        Messenger.RemoveListener(gameObject, MsgKeys.Spawn, OnSpawn);
    }

    void OnApplyColor(ref Color c) { color = c; }

    /// <summary>
    /// Answers through the ref argument, which is how a GetColor broadcast returns the colour.
    /// </summary>
    void OnGetColor(ref Color c) { c = color; }

    void OnSpawn() { spawns++; }
}
