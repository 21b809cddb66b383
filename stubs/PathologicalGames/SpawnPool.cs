// Stand-in for PathologicalGames PoolManager's SpawnPool, PrefabPool and SpawnPoolsDict:
// pools that really keep despawned instances and hand them out again (preload, limits, culling).
// PoolManager and PoolManagerUtils stay in src/PathologicalGames.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// The registry behind PoolManager.Pools, keyed by pool name.
    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// Makes a GameObject "<poolName>Pool" holding a new SpawnPool, which registers itself.
        public SpawnPool Create(string poolName)
        {
            GameObject owner = new GameObject(poolName + "Pool");
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        internal void Remove(SpawnPool pool)
        {
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out SpawnPool found) && found == pool)
                pools.Remove(pool.poolName);
        }
    }

    /// A group of PrefabPools; spawned and despawned instances are children of its group.
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        /// PrefabPools by prefab name (a later pool for the same name replaces the earlier one).
        public Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        private readonly List<PrefabPool> allPools = new List<PrefabPool>();
        private readonly List<Transform> spawned = new List<Transform>();

        public Transform group { get { return transform; } }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            prefabPool.spawnPool = this;
            allPools.Add(prefabPool);
            prefabPools[prefabPool.prefab.name] = prefabPool;
            prefabPool.Preload();
        }

        /// Spawns an instance of the prefab of that name (a despawned one if any), or null.
        public Transform Spawn(string prefabName)
        {
            PrefabPool pool;
            if (prefabName == null || !prefabPools.TryGetValue(prefabName, out pool)) return null;
            spawned.RemoveAll(t => !t);
            Transform inst = pool.SpawnInstance();
            if (inst == null) return null;
            if (inst.parent != group) inst.SetParent(group, false);
            PoolManagerUtils.SetActive(inst.gameObject, true);
            if (!spawned.Contains(inst)) spawned.Add(inst);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool pool = allPools.Find(p => p.Owns(instance));
            if (pool == null || !spawned.Remove(instance))
            {
                Debug.LogError(poolName + ": " + (instance ? instance.name : "null") + " was not spawned by this pool");
                return;
            }
            if (instance.parent != group) instance.SetParent(group, false);
            pool.DespawnInstance(instance);
        }

        public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }

        internal void Forget(Transform instance) { spawned.Remove(instance); }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
            spawned.Clear();
        }
    }

    /// The instances of one prefab: the spawned ones and the despawned ones kept for reuse.
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;

        internal SpawnPool spawnPool;
        private const int cullMaxPerPass = 5;
        private readonly List<Transform> spawned = new List<Transform>();
        private readonly List<Transform> despawned = new List<Transform>();
        private bool cullingActive;

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        private int totalCount { get { return spawned.Count + despawned.Count; } }

        internal bool Owns(Transform inst) { return spawned.Contains(inst) || despawned.Contains(inst); }

        internal void Preload()
        {
            int amount = limitInstances ? Mathf.Min(preloadAmount, limitAmount) : preloadAmount;
            while (totalCount < amount)
            {
                Transform inst = NewInstance();
                PoolManagerUtils.SetActive(inst.gameObject, false);
                despawned.Add(inst);
            }
        }

        internal Transform SpawnInstance()
        {
            despawned.RemoveAll(t => !t);
            spawned.RemoveAll(t => !t);
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (limitInstances && totalCount >= limitAmount)
            {
                if (!limitFIFO || spawned.Count == 0) return null;
                // FIFO: the oldest spawned instance is taken back and handed out again.
                inst = spawned[0];
                spawned.RemoveAt(0);
                spawnPool.Forget(inst);
            }
            else
            {
                inst = NewInstance();
            }
            spawned.Add(inst);
            return inst;
        }

        internal void DespawnInstance(Transform inst)
        {
            spawned.Remove(inst);
            if (!despawned.Contains(inst)) despawned.Add(inst);
            PoolManagerUtils.SetActive(inst.gameObject, false);
            if (cullDespawned && !cullingActive && totalCount > cullAbove)
            {
                cullingActive = true;
                spawnPool.StartCoroutine(CullDespawned());
            }
        }

        /// Waits cullDelay seconds, then destroys despawned instances (a few per pass) until no
        /// more than cullAbove instances remain or none is despawned.
        public IEnumerator CullDespawned()
        {
            cullingActive = true;
            yield return new WaitForSeconds(cullDelay);
            while (totalCount > cullAbove && despawned.Count > 0)
            {
                for (int i = 0; i < cullMaxPerPass && totalCount > cullAbove && despawned.Count > 0; i++)
                {
                    Transform inst = despawned[0];
                    despawned.RemoveAt(0);
                    if (inst) Object.Destroy(inst.gameObject);
                }
                yield return new WaitForSeconds(cullDelay);
            }
            cullingActive = false;
        }

        private Transform NewInstance()
        {
            GameObject go = (GameObject)Object.Instantiate(prefab.gameObject);
            go.name = prefab.name + (totalCount + 1).ToString("000");
            go.transform.SetParent(spawnPool.group, false);
            return go.transform;
        }
    }
}
