// Stand-in for PoolManager (PathologicalGames): named pools that spawn and despawn prefab instances.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            Engine.OnReset += () => Pools.Clear();
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool cullDespawned;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }
    }

    // Registers itself in PoolManager.Pools under poolName on Awake; an empty poolName becomes the object's
    // name without "Pool" (an object "InGameEffectPool" gives the pool "InGameEffect").
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        [NonSerialized] public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        readonly Dictionary<Transform, int> spawnCount = new Dictionary<Transform, int>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
                poolName = gameObject.name.Replace("(Clone)", "").Replace("Pool", "");
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool p;
            if (PoolManager.Pools.TryGetValue(poolName, out p) && p == this)
                PoolManager.Pools.Remove(poolName);
        }

        // Host: registers a prefab (spawned by its name or by itself).
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            // Nothing is instantiated here, so preloadAmount and cullDespawned have no effect,
            // while PoolManager preloads preloadAmount instances when a prefab pool is created.
            prefabPools[prefabPool.prefab.name] = prefabPool;
        }

        public Transform Spawn(Transform prefab)
        {
            foreach (var pp in prefabPools.Values)
            {
                if (pp.prefab == prefab)
                    return Spawn(pp);
            }
            // A prefab not registered yet gets its own pool (under a free key if its name is taken).
            string key = prefab.name;
            for (int i = 2; prefabPools.ContainsKey(key); i++)
                key = prefab.name + "#" + i;
            prefabPools[key] = new PrefabPool(prefab);
            return Spawn(prefabPools[key]);
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabPools[prefabName]);
        }

        Transform Spawn(PrefabPool pp)
        {
            Transform inst = null;
            while (inst == null && pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            if (inst == null)
            {
                inst = Instantiate(pp.prefab, transform);
                inst.name = pp.prefab.name;
            }
            pp.spawned.Add(inst);
            int n;
            spawnCount.TryGetValue(inst, out n);
            spawnCount[inst] = n + 1;
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            foreach (var pp in prefabPools.Values)
            {
                if (!pp.spawned.Remove(instance))
                    continue;
                pp.despawned.Add(instance);
                instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
                instance.SetParent(transform);
                instance.gameObject.SetActive(false);
                return;
            }
            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
        }

        public void Despawn(Transform instance, float seconds)
        {
            int n;
            spawnCount.TryGetValue(instance, out n);
            StartCoroutine(DespawnLater(instance, seconds, n));
        }

        IEnumerator DespawnLater(Transform instance, float seconds, int spawnNumber)
        {
            yield return new WaitForSeconds(seconds);
            int n;
            // Only the same spawn of the instance is despawned (not a later reuse).
            if (instance != null && spawnCount.TryGetValue(instance, out n) && n == spawnNumber && IsSpawned(instance))
                Despawn(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (var pp in prefabPools.Values)
            {
                if (pp.spawned.Contains(instance))
                    return true;
            }
            return false;
        }
    }
}
