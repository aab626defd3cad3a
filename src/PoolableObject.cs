/*
 * Pool of PoolableObject instances cloned from one prefab and kept as children of the pool's own
 * GameObject. An instance is free while its GameObject is inactive, and callers give it back by
 * deactivating it. Initialize runs once for each new clone, and OnSpawn runs on every handout.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class PoolableObject : SerializedMonoBehaviour
{
    public virtual void Initialize()
    { }

    public virtual void OnSpawn()
    {
        this.gameObject.SetActive(true);
    }

    public bool isActive
    {
        get { return this.gameObject.activeSelf; }
    }
}

public class ObjectPool : MonoBehaviour
{
    PoolableObject prefab;

    List<PoolableObject> pooledObjects = new List<PoolableObject>();

    public static ObjectPool Generate(PoolableObject prefab, int preSpawnCount)
    {
        // Builds the pool on a fresh GameObject; the prefab must be set before PreSpawn because
        // Spawn clones it.
        ObjectPool recycler = new GameObject().AddComponent<ObjectPool>();
        recycler.prefab = prefab;
        recycler.PreSpawn(preSpawnCount);
        recycler.name = $"ObjectPool({prefab.name})";

        return recycler;
    }

    /// <summary>
    /// Counts every instance created, whether active or free.
    /// </summary>
    public int poolCount { get { return pooledObjects.Count; } }

    private void PreSpawn(int preSpawnCount)
    {
        for (int i = 0; i < preSpawnCount; i++)
        {
            Spawn();
        }
    }

    public PoolableObject Spawn()
    {
        var newObject = Object.Instantiate(prefab);
        // Initialize runs before the clone is parented and deactivated.
        newObject.Initialize();
        newObject.transform.SetParent(this.transform);
        newObject.gameObject.SetActive(false);
        pooledObjects.Add(newObject);
        return newObject;
    }

    public PoolableObject GetPooledObject() { return GetPooledObject(Vector3.zero); }

    public PoolableObject GetPooledObject(Vector3 position)
    {
        PoolableObject pooledObject = null;
        foreach (var pending in pooledObjects)
        {
            if (pending.isActive == false)
            {
                pooledObject = pending;
                break;
            }
        }

        // pool에 리턴받을 녀석이 없다면 새로 만들어낸다.
        pooledObject = pooledObject ?? Spawn();
        pooledObject.gameObject.transform.position = position;
        pooledObject.gameObject.SetActive(true);
        // Moves the handed-out object to first sibling under the pool, ahead of older ones.
        pooledObject.transform.SetAsFirstSibling();
        pooledObject.OnSpawn();
        return pooledObject;
    }

    public T GetPooledObject<T>() { return GetPooledObject<T>(Vector3.zero); }

    public T GetPooledObject<T>(Vector3 position)
    {
        // T is looked up with GetComponent on the object just handed out.
        return GetPooledObject(position).GetComponent<T>() ;
    }
}
