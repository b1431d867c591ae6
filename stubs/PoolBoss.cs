// Stand-in for the PoolBoss asset's object pool: despawned copies of a prefab are kept and reused.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
    public static class PoolBoss
    {
        private static readonly Dictionary<Transform, Transform> s_PrefabOf = new Dictionary<Transform, Transform>();
        private static readonly Dictionary<Transform, Queue<Transform>> s_Despawned = new Dictionary<Transform, Queue<Transform>>();

        // Reuses a despawned copy of the prefab or makes a new one, places and activates it, then
        // sends OnSpawned to its behaviours.
        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            Queue<Transform> pool;
            Transform spawned = null;
            if (s_Despawned.TryGetValue(prefab, out pool))
            {
                while (spawned == null && pool.Count > 0)
                {
                    spawned = pool.Dequeue();
                }
            }
            if (spawned == null)
            {
                spawned = Object.Instantiate(prefab.gameObject).transform;
                s_PrefabOf[spawned] = prefab;
            }
            spawned.parent = parent;
            spawned.position = position;
            spawned.localRotation = rotation;
            spawned.gameObject.SetActive(true);
            spawned.gameObject.BroadcastMessage("OnSpawned");
            return spawned;
        }

        public static void Despawn(Transform spawned)
        {
            spawned.gameObject.SetActive(false);
            Transform prefab = s_PrefabOf[spawned];
            if (!s_Despawned.ContainsKey(prefab))
            {
                s_Despawned[prefab] = new Queue<Transform>();
            }
            s_Despawned[prefab].Enqueue(spawned);
        }
    }
}
