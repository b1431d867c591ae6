/*
 * Spawns pooled prefabs on request and keeps a count of how many of its own spawns are alive.
 * DoSpawn is reached directly or through the DoSpawn and StartGame messages sent to this object.
 * It passes optional conditions on to SpawnAtPosition, which enforces the alive cap, picks a
 * random prefab and can search this object's collider bounds for a free spot. It then spawns
 * through PoolBoss and sends sort order, scale and color messages to the new object. The alive
 * count rises in OnSpawnableSpawned and falls only when a despawn message names this spawner as
 * origin.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;

public class Spawner : MonoBehaviour
{

    [Header("What to Spawn")]
    public Spawnable[] m_SpawnablePrefabs;
    /// <summary>
    /// Cap on this spawner's spawns alive at once. SpawnAtPosition clamps it to zero or more and
    /// refuses when the alive count is at or above it, so zero or a negative value blocks all
    /// spawning.
    /// </summary>
    public int m_MaxNumberAlive;

    [Header("Where to Spawn")]
    public bool spawnAtLocalOrigin = false;
    /// <summary>
    /// Layers tested for overlap during the position search. The default 0 selects no layer, so
    /// every candidate passes the collider test.
    /// </summary>
    public LayerMask m_CollisionFilter = 0;
    public bool m_PreRandomPosition = false;
    public bool m_SpawnOnlyOnEdgeOfColliderBounds = false;
    /// <summary>
    /// When set, candidates whose test box touches this camera's view frustum are rejected, so
    /// spawns land out of its view.
    /// </summary>
    public Camera m_CameraToSpawnAwayFrom;

    [Header("How to Spawn")]
    public bool spawnOnGameStart = true;
    public Conditions spawnerConditions;
    public bool applyScaleVariance = false;
    public Vector3 minScaleFactor = Vector3.one;
    public Vector3 maxScaleFactor = Vector3.one;
    public Transform assignToParentTransform;
    public ColorPresets dynamicColorPresets;


    /// <summary>
    /// m_NumSpawnCalls counts DoSpawn calls whether or not anything spawns. The other two counters
    /// change only in OnSpawnableSpawned and OnSpawnableDespawned.
    /// </summary>
    protected int m_NumSpawnCalls;
    protected int m_NumSpawnablesSpawned;
    protected int m_NumSpawnablesAlive;

    /// <summary>
    /// Arguments kept for the delayed retry in SpawnAtPosition. A second failed search before the
    /// retry runs overwrites them.
    /// </summary>
    protected Vector3 delaySavePosition;
    protected int delaySaveSortOrder;

    protected virtual void OnEnable()
    {
        // Listeners are keyed to this gameObject, so only messages aimed at this spawner reach
        // these handlers. OnDisable removes the same three.
        Messenger.AddListener(gameObject, MsgKeys.StartGame, OnStartGame);
        Messenger<GameObject, GameObject>.AddListener(gameObject, MsgKeys.SpawnableDespawned, OnSpawnableDespawned);
        Messenger.AddListener(gameObject, MsgKeys.DoSpawn, DoSpawn);
    }

    protected virtual void OnDisable()
    {
        Messenger.RemoveListener(gameObject, MsgKeys.StartGame, OnStartGame);
        Messenger<GameObject, GameObject>.RemoveListener(gameObject, MsgKeys.SpawnableDespawned, OnSpawnableDespawned);
        Messenger.RemoveListener(gameObject, MsgKeys.DoSpawn, DoSpawn);
    }

    protected virtual void OnStartGame()
    {
        if (spawnOnGameStart)
        {
            DoSpawn();
        }
    }

    /// <summary>
    /// Raises both counters and tells the new Spawnable which spawner made it. The alive count is
    /// what SpawnAtPosition compares with the cap.
    /// </summary>
    protected virtual Spawnable OnSpawnableSpawned(GameObject NewObject)
    {
        m_NumSpawnablesSpawned++;
        m_NumSpawnablesAlive++;

        var spawnable = NewObject.GetComponent<Spawnable>();
        spawnable.OnSpawnedFromSpawner(gameObject);

        return spawnable;
    }

    /// <summary>
    /// Decrements only when the despawn names this spawner as origin, compared by instance ID. A
    /// null origin or another spawner's despawn is ignored.
    /// </summary>
    protected virtual void OnSpawnableDespawned(ref GameObject Spawnable, ref GameObject SpawnerOrigin)
    {
        if (null != SpawnerOrigin)
        {
            if (gameObject.GetInstanceID() == SpawnerOrigin.GetInstanceID())
            {
                m_NumSpawnablesAlive--;
            }
        }
    }


    #region Public Functions
    /// <summary>
    /// Counts the call before conditions or the cap can refuse it.
    /// </summary>
    public virtual void DoSpawn()
    {
        m_NumSpawnCalls++;
        Spawn();
    }

    /// <summary>
    /// Samples x,y candidates inside this object's collider bounds until one neither overlaps
    /// m_CollisionFilter layers within the prefab collider's radius nor lies in the camera's view.
    /// It gives up after a bounded number of tries. The incoming position is discarded. On success
    /// z is set to 0 and true is returned. On failure the last rejected candidate, with z of minus
    /// the radius, is left in the parameter.
    /// </summary>
    protected virtual bool GetNewObjectPosition(Collider PrefabCollider, ref Vector3 resultPosition)
    {
        resultPosition = Vector3.zero;
        float radius = 0f;
        // Only exact SphereCollider or BoxCollider types set the radius, and any other collider
        // leaves it at 0. A box uses its largest full size component without center or scale, e.g.
        // size (2, 3, 1) gives 3.
        if (PrefabCollider.GetType() == typeof(SphereCollider))
        {
            SphereCollider sphere = (SphereCollider)PrefabCollider;
            radius = sphere.radius;
        }
        else if (PrefabCollider.GetType() == typeof(BoxCollider))
        {
            BoxCollider box = (BoxCollider)PrefabCollider;
            radius = (box.size.x > box.size.y) ? box.size.x : box.size.y;
            radius = (box.size.z > radius) ? box.size.z : radius;
        }

        Vector3 min = new Vector3();
        Vector3 max = new Vector3();

        // Without a collider on this object, min and max stay zero and every candidate is the
        // origin.
        if (null != GetComponent<Collider>())
        {
            min = GetComponent<Collider>().bounds.min;
            max = GetComponent<Collider>().bounds.max;
        }


        int iterationCount = 0;
        bool positionNotSet = true;

        // Overlap tests run at z = -radius. The accepted position is moved back to z 0 before
        // returning.
        resultPosition.z = -radius;

        // The camera test box has full size radius, so half-extents of radius / 2. Its center
        // follows each candidate.
        var camCheckBounds = new Bounds(Vector3.zero, new Vector3(radius, radius, radius));
        Plane[] camPlanes = null;
        if (null != m_CameraToSpawnAwayFrom)
        {
            camPlanes = GeometryUtility.CalculateFrustumPlanes(m_CameraToSpawnAwayFrom);
        }

        bool spawnerXIsConstant = false;
        bool spawnerYIsConstant = false;

        // Edge mode fixes one randomly chosen axis at its min or max bound and randomizes only the
        // other. This puts candidates on one of the four sides of the bounds rectangle.
        if (m_SpawnOnlyOnEdgeOfColliderBounds)
        {
            spawnerXIsConstant = Random.Range(0f, 1f) < 0.5f;
            spawnerYIsConstant = !spawnerXIsConstant;

            bool oneOrOtherSide = Random.Range(0f, 1f) < 0.5f;

            if (spawnerXIsConstant)
            {
                resultPosition.x = oneOrOtherSide ? min.x : max.x;
            }
            else
            {
                resultPosition.y = oneOrOtherSide ? min.y : max.y;
            }
        }

        while (positionNotSet)
        {
            // The >= test skips an axis whose bounds are inverted. With equal bounds, Random.Range
            // returns that single value.
            if (max.x >= min.x && !spawnerXIsConstant)
            {
                resultPosition.x = Random.Range(min.x, max.x);
            }

            if (max.y >= min.y && !spawnerYIsConstant)
            {
                resultPosition.y = Random.Range(min.y, max.y);
            }

            // CheckSphere returns true on overlap, which keeps positionNotSet true and the loop
            // going.
            positionNotSet = Physics.CheckSphere(resultPosition, radius, m_CollisionFilter);

            if (!positionNotSet && null != m_CameraToSpawnAwayFrom)
            {
                // we're in the clear on colliders, now let's check camera if we're allowed.
                camCheckBounds.center = resultPosition;

                // TestPlanesAABB is true when the box touches the frustum, so a visible candidate
                // is rejected like an overlapping one.
                positionNotSet = GeometryUtility.TestPlanesAABB(camPlanes, camCheckBounds);
            }

            // After 34 candidates the loop ends, and false is returned when the last one was
            // rejected too.
            if (iterationCount > Constants.SafetyLoopCount)
            {
                // edge case from issue 245
                if (DebugManager.instance.debugMode)
                {
                    Debug.Log("Spawner unable to find a valid position, radius: " + radius + ", lastpos: " + resultPosition);
                }
                break;
            }
            iterationCount++;
        }

        if (positionNotSet)
        {
            // failed to find a valid position
            return false;
        }

        resultPosition.z = 0f;
        return true;
    }

    /// <summary>
    /// Returns quietly when conditions exist and are not met. DoSpawn has already counted the call.
    /// </summary>
    protected virtual void Spawn()
    {
        if (null != spawnerConditions)
        {
            // check that we can actually spawn.
            if (!spawnerConditions.AreConditionsMet())
            {
                return;
            }
        }

        if (spawnAtLocalOrigin)
        {
            SpawnAtPosition(transform.position);
        }
        else
        {
            SpawnAtPosition(Vector3.zero);
        }
    }

    protected void DelayedSpawnAtPosition()
    {
        SpawnAtPosition(delaySavePosition, delaySaveSortOrder);
    }

    protected virtual Spawnable SpawnAtPosition(Vector3 position, int sortOrder = 0)
    {
        // Example: a cap of 5 with 5 alive returns null before any prefab is picked.
        var maxAlive = Mathf.Max(0, m_MaxNumberAlive);
        if (m_NumSpawnablesAlive >= maxAlive)
        {
            return null;
        }

        if (null != m_SpawnablePrefabs && m_SpawnablePrefabs.Length > 0)
        {
            // One index is drawn per call. A null entry or a prefab without a Collider ends this
            // attempt without trying another entry.
            var whichSpawnable = Random.Range(0, m_SpawnablePrefabs.Length);
            var newPosition = position;

            if (null == m_SpawnablePrefabs[whichSpawnable])
            {
                Debug.LogWarning(name + ": Spawnable prefab was null, check array for missing/null prefabs.");

                return null;
            }

            if (null == m_SpawnablePrefabs[whichSpawnable].gameObject.GetComponent<Collider>())
            {
                Debug.LogError("Spawnable must have a collider to be spawned.");
                return null;
            }

            if (m_PreRandomPosition)
            {
                // Placement uses the Spawnable's colliderForValidSpawnPlacement, not the Collider
                // checked above.
                var foundValidPosition = GetNewObjectPosition(m_SpawnablePrefabs[whichSpawnable].colliderForValidSpawnPlacement, ref newPosition);

                if (!foundValidPosition)
                {
                    // Invoke finds the retry method by name, so renaming DelayedSpawnAtPosition
                    // stops the retry. The retry calls SpawnAtPosition directly, skipping
                    // spawnerConditions, and can fail and reschedule itself again.
                    delaySavePosition = position;
                    delaySaveSortOrder = sortOrder;

                    // after spawnables are all destroyed / despawned the collider may not update
                    // in time. 
                    Invoke("DelayedSpawnAtPosition", 0.01f);
                    return null;
                }
            }

            // Uses the prefab's local rotation and parents the spawn under
            // assignToParentTransform. A null result leaves the counters unchanged.
            var newTransform = PoolBoss.Spawn(m_SpawnablePrefabs[whichSpawnable].gameObject.transform, newPosition, m_SpawnablePrefabs[whichSpawnable].gameObject.transform.localRotation, assignToParentTransform);

            if (null == newTransform)
            {
                return null;
            }

            var newObj = newTransform.gameObject;

            Messenger<int>.Broadcast(newObj, MsgKeys.SetSortOrder, ref sortOrder);

            if (applyScaleVariance)
            {
                var scaleFactor = new Vector3(Random.Range(minScaleFactor.x, maxScaleFactor.x), Random.Range(minScaleFactor.y, maxScaleFactor.y), Random.Range(minScaleFactor.z, maxScaleFactor.z));

                // When the broadcast returns false, the factor is applied here per axis. For
                // example, localScale (2, 2, 1) with factor (0.5, 1.5, 1) becomes (1, 3, 1).
                if (!Messenger<Vector3>.Broadcast(newObj, MsgKeys.MultiplyScale, ref scaleFactor))
                {
                    scaleFactor.x *= newTransform.localScale.x;
                    scaleFactor.y *= newTransform.localScale.y;
                    scaleFactor.z *= newTransform.localScale.z;
                    newTransform.localScale = scaleFactor;
                }
            }

            if (null != dynamicColorPresets)
            {
                var rndColor = dynamicColorPresets.getRandomColor();
                Messenger<Color>.Broadcast(newObj, MsgKeys.ApplyColor, ref rndColor);
            }

            // Counting happens only here, after all messages, so every path that returned null
            // earlier leaves the alive count untouched.
            return OnSpawnableSpawned(newObj);
        }

        return null;
    }
    #endregion
}
