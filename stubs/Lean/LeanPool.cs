// Stand-in for Lean Pool's LeanPool (the asset-store object pool, see README): per prefab it keeps the clones it
// spawned and reuses despawned ones; OnSpawn / OnDespawn are sent to the clone as the package does.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        private sealed class Pool
        {
            public readonly List<GameObject> despawned = new List<GameObject>();
        }

        private sealed class PendingDespawn
        {
            public GameObject clone;
            public float remaining;
        }

        // Counts down delayed despawns; lives on a hidden object that survives scene changes.
        private sealed class DelayedDespawner : MonoBehaviour
        {
            private void Update()
            {
                Tick(Time.deltaTime);
            }
        }

        private static readonly Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<GameObject, Pool> owners = new Dictionary<GameObject, Pool>(ReferenceEqualityComparer.Instance);
        private static readonly List<PendingDespawn> pending = new List<PendingDespawn>();
        private static DelayedDespawner despawner;

        public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
        {
            if (prefab == null)
            {
                Debug.LogError("Attempting to spawn a null prefab");
                return null;
            }
            return Spawn(prefab.gameObject, position, rotation).GetComponent<T>();
        }

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null)
            {
                Debug.LogError("Attempting to spawn a null prefab");
                return null;
            }
            DropDestroyed();
            if (!pools.TryGetValue(prefab, out Pool pool))
            {
                pools[prefab] = pool = new Pool();
            }
            GameObject clone;
            if (pool.despawned.Count > 0)
            {
                clone = pool.despawned[pool.despawned.Count - 1];
                pool.despawned.RemoveAt(pool.despawned.Count - 1);
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            else
            {
                clone = Object.Instantiate(prefab, position, rotation);
                owners[clone] = pool;
            }
            clone.SetActive(true);
            clone.SendMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
            return clone;
        }

        public static void Despawn(GameObject clone)
        {
            Despawn(clone, 0f);
        }

        public static void Despawn(GameObject clone, float delay)
        {
            if (clone == null)
            {
                Debug.LogWarning("You're attempting to despawn a null gameObject");
                return;
            }
            PendingDespawn earlier = pending.Find(p => ReferenceEquals(p.clone, clone));
            if (delay > 0f)
            {
                if (IsDespawned(clone))
                {
                    return;
                }
                if (earlier != null)
                {
                    earlier.remaining = Mathf.Min(earlier.remaining, delay);
                    return;
                }
                pending.Add(new PendingDespawn { clone = clone, remaining = delay });
                EnsureDespawner();
                return;
            }
            pending.Remove(earlier);
            DespawnNow(clone);
        }

        private static bool IsDespawned(GameObject clone)
        {
            return owners.TryGetValue(clone, out Pool pool) && pool.despawned.Contains(clone);
        }

        private static void DespawnNow(GameObject clone)
        {
            if (!owners.TryGetValue(clone, out Pool pool))
            {
                Debug.LogWarning("You're attempting to despawn " + clone.name + ", but it wasn't spawned from a pool, so it will be destroyed instead.");
                Object.Destroy(clone);
                return;
            }
            if (pool.despawned.Contains(clone))
            {
                return;
            }
            // In this stub a despawned clone keeps its place in the hierarchy, whereas the Lean
            // Pool package moves it under its pool object.
            pool.despawned.Add(clone);
            clone.SendMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
            clone.SetActive(false);
        }

        private static void Tick(float deltaTime)
        {
            foreach (PendingDespawn p in pending.ToArray())
            {
                if (p.clone == null)
                {
                    pending.Remove(p);
                    continue;
                }
                p.remaining -= deltaTime;
                if (p.remaining <= 0f)
                {
                    pending.Remove(p);
                    DespawnNow(p.clone);
                }
            }
        }

        private static void EnsureDespawner()
        {
            if (despawner == null)
            {
                GameObject host = new GameObject("LeanPool");
                Object.DontDestroyOnLoad(host);
                despawner = host.AddComponent<DelayedDespawner>();
            }
        }

        // Clones destroyed elsewhere (for example by a scene change) leave the pool.
        private static void DropDestroyed()
        {
            foreach (GameObject clone in new List<GameObject>(owners.Keys))
            {
                if (clone == null)
                {
                    owners[clone].despawned.Remove(clone);
                    owners.Remove(clone);
                }
            }
            foreach (GameObject prefab in new List<GameObject>(pools.Keys))
            {
                if (prefab == null && pools[prefab].despawned.Count == 0)
                {
                    pools.Remove(prefab);
                }
            }
        }
    }
}
