/*
 * Two pooling registries. GameObjectPoolingSystem is a static map from each prefab GameObject to
 * the PoolableComponent clones made from it. A prefab must be registered with TryAddPrefab before
 * GetPooledObject, which hands out the first inactive clone or makes a new one. PoolingSystem is a
 * scene singleton that maps each PoolableObject prefab to its own ObjectPool, built from the
 * inspector's preSpawnCounts at start or on first request. In both, an active GameObject is in
 * use, and deactivating it returns it to the pool.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class GameObjectPoolingSystem
{
    static Dictionary<GameObject, List<PoolableComponent>> prefabToObjects = new Dictionary<GameObject, List<PoolableComponent>>();

    public static void Clear()
    {
        // Only forgets the clones; none of them is destroyed here.
        foreach (var objects in prefabToObjects.Values)
        {
            objects.Clear();
        }
        prefabToObjects.Clear();
    }

    public static void TryAddPrefab(GameObject prefab, int preSpawnCount)
    {
        if(false == prefabToObjects.ContainsKey(prefab))
        {
            AddPrefab(prefab, preSpawnCount);
        }
        
        // Tops up to preSpawnCount: with 2 clones and preSpawnCount 5, it spawns 3 more. Clones
        // made here are not parented to the holder.
        for(int i = prefabToObjects[prefab].Count; i < preSpawnCount; i++)
        {
            Spawn(prefab);
        }
    }

    public static void TryAddPrefab<T>(T prefab, int preSpawnCount) where T : MonoBehaviour
    {
        TryAddPrefab(prefab.gameObject, preSpawnCount);
    }

    private static void AddPrefab(GameObject prefab, int preSpawnCount)
    {
       var component = prefab.GetComponent<PoolableComponent>();
        if (null == component)
        {
            // Such a prefab stays unregistered, so later lookups for it throw
            // KeyNotFoundException.
            Debug.LogError($"{prefab.name} hasn't PoolableComponent");
            return;
        }

        if (true == prefabToObjects.ContainsKey(prefab))
        {
            Debug.LogError($"ObjectPool already contains {prefab.name}");
            return;
        }

        var items = new List<PoolableComponent>();
        // The list is registered before spawning because Spawn adds each clone to it.
        prefabToObjects.Add(prefab, items);
        var holder = new GameObject($"Holder({prefab.name})").transform;
        for (int i = 0; i < preSpawnCount; i++)
        {
            Spawn(prefab).transform.SetParent(holder);
        }
    }

    /// <summary>
    /// The prefab must already be registered; Initialize makes the clone start inactive.
    /// </summary>
    public static PoolableComponent Spawn(GameObject prefab)
    {
        var item = GameObject.Instantiate(prefab).GetComponent<PoolableComponent>();
        item.Initialize();
        prefabToObjects[prefab].Add(item);
        return item;
    }

    public static T GetPooledObject <T>(T prefab) where T : MonoBehaviour
    {
        // Throws KeyNotFoundException if the prefab was never registered.
        var items = prefabToObjects[prefab.gameObject];

        PoolableComponent item = null;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].isActive)
            {
                continue;
            }

            item = items[i];
            break;
        }

        if(null == item)
        {
            item = Spawn(prefab.gameObject);
        }

        // Pooled activates the clone and fires OnPooled; unlike ObjectPool, no position is set.
        item.Pooled();
        return item.GetComponent<T>();
    }
}

public class PoolableComponent : SerializedMonoBehaviour
{
    /// <summary>
    /// OnInitialize is raised once per clone right after creation, after the clone is deactivated;
    /// OnPooled is raised on every handout after activation.
    /// </summary>
    public event System.Action OnInitialize;
    public event System.Action OnPooled;
    public bool isActive { get { return this.gameObject.activeSelf; } }

    public void Initialize()
    {
        this.gameObject.SetActive(false);
        if(null != OnInitialize)
        {
            OnInitialize();
        }
    }

    public void Pooled()
    {
        this.gameObject.SetActive(true);
        if(null != OnPooled)
        {
            OnPooled();
        }
    }
}

public class PoolingSystem : AdvStaticComponent<PoolingSystem>
{
    Dictionary<PoolableObject, ObjectPool> prefabToPool;

    [SerializeField] private Dictionary<PoolableObject, int> preSpawnCounts = new Dictionary<PoolableObject, int>();

    protected override void Initialize()
    {
        // Pools are created only here, so instance.prefabToPool exists only after Initialize has
        // run.
        this.prefabToPool = new Dictionary<PoolableObject, ObjectPool>();
        foreach (var prefab in preSpawnCounts.Keys)
        {
            var initialAmount = preSpawnCounts[prefab];
            AddPool(prefab, initialAmount);
        }
    }

    public static T GetPooledObject<T>(T prefab) where T : PoolableObject
    {
        if (!(instance.prefabToPool.ContainsKey(prefab)))
        {
            // A prefab requested without a preset count gets a pool of 3 on first use.
            AddPool(prefab, 3);
        }
        var pool = instance.prefabToPool[prefab];
        return pool.GetPooledObject<T>();
    }

    public static T GetPooledObject<T>(T prefab, Vector3 position) where T : PoolableObject
    {
        if (!(instance.prefabToPool.ContainsKey(prefab)))
        {
            AddPool(prefab, 3);
        }
        var pool = instance.prefabToPool[prefab];
        return pool.GetPooledObject<T>(position);
    }

    public static void AddPool(PoolableObject prefab, int initialAmount)
    {
        if (instance.prefabToPool.ContainsKey(prefab))
        {
            // PreSpawn 시스템 up. 만약에 미리 계산해둔 미리 Spawn 수보다 더 많이 필요할 수도 있으니
            var pool = instance.prefabToPool[prefab];
            var currentCount = pool.poolCount;
            // Example: a pool with 3 instances asked for 5 spawns 2 more; a smaller request never
            // removes any.
            if(currentCount < initialAmount)
            {
                for(int i = 0; i < initialAmount - currentCount; ++i)
                {
                    pool.Spawn();
                }
            }
            return;
        }

        ObjectPool newPool = ObjectPool.Generate(prefab, initialAmount);
        // Parents the new pool under this singleton, so the pools sit beneath it in the hierarchy.
        newPool.transform.SetParent(instance.transform);
        instance.prefabToPool.Add(prefab, newPool);
    }
}
