/*
 * Generic pool of component instances cloned from one prefab and parented under a holder
 * transform. An instance counts as free while its GameObject is inactive and in use while active,
 * so callers return one simply by deactivating it. Each get reuses the first free instance in
 * creation order or clones a new one, so the list only grows. The optional Constructor runs once
 * per new clone, and OnSpawn runs on every handout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameObjectPool<T> where T : Component
{
    public readonly Transform holder;
    private List<T> objects;
    private T prefab;
    private Action<T> Constructor;
    private Action<T> OnSpawn;

    /// <summary>
    /// Creates its own holder GameObject named after the prefab.
    /// </summary>
    public GameObjectPool(T prefab, int preSpawnCount = 0, Action<T> Constructor = null, Action<T> OnSpawn = null)
        : this(prefab, preSpawnCount, new GameObject($"Holder({prefab.name})").transform, Constructor, OnSpawn)
    {
    }

    public GameObjectPool(T prefab, Transform holder, int preSpawnCount, Action<T> Constructor = null, Action<T> OnSpawn = null)
        : this(prefab, preSpawnCount, holder, Constructor, OnSpawn)
    {}

    public GameObjectPool(T prefab, int preSpawnCount, Transform holder, Action<T> Constructor = null, Action<T> OnSpawn = null)
    {
        this.prefab = prefab;
        this.Constructor = Constructor;
        this.OnSpawn = OnSpawn;
        this.holder = holder;

        // Deactivating the prefab makes every clone start inactive, so each new clone is free
        // until it is handed out.
        prefab.gameObject.SetActive(false);
        objects = new List<T>();
        PreSpawn(preSpawnCount);
    }

    public IEnumerable<T> GetAllObjects() { return objects; }
    /// <summary>
    /// Yields only the instances that are currently active, that is, handed out.
    /// </summary>
    public IEnumerable<T> GetPooledObjects() { return objects.Where(obj => obj.gameObject.activeSelf); }

    public void DisableAll()
    {
        GetAllObjects().ForEach(obj => obj.gameObject.SetActive(false));
    }

    private void PreSpawn(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Spawn();
        }
    }

    private T Spawn()
    {
        T obj = UnityEngine.Object.Instantiate(prefab);
        // worldPositionStays is false here, so the clone keeps the prefab's local transform under
        // the holder; Spawn(Vector3) instead keeps its world position.
        obj.transform.SetParent(holder, false);
        obj.gameObject.SetActive(false);

        if (null != Constructor)
        {
            Constructor(obj);
        }

        objects.Add(obj);
        return obj;
    }

    private T Spawn(Vector3 position)
    {
        T obj = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
        obj.transform.SetParent(holder);
        obj.gameObject.SetActive(false);

        if (null != Constructor)
        {
            Constructor(obj);
        }

        objects.Add(obj);
        return obj;
    }

    public T GetPooledObject(Vector3 position)
    {
        T obj = null;
        for (int i = 0; i < objects.Count; i++)
        {
            T pending_object = objects[i];
            if (true == pending_object.gameObject.activeSelf)
            {
                continue;
            }

            obj = pending_object;
            break;
        }

        // Example: with three instances that are all active, none is picked and a fourth is cloned
        // at the position.
        if (obj == null)
        {
            obj = Spawn(position);
        }

        obj.gameObject.SetActive(false);
        // The position is set while the object is inactive, so its OnEnable already runs at the
        // new place.
        obj.transform.position = position;
        obj.gameObject.SetActive(true);

        if (null != OnSpawn)
        {
            OnSpawn(obj);
        }
        return obj;
    }

    public T GetPooledObject()
    {
        T obj = null;
        for (int i = 0; i < objects.Count; i++)
        {
            T pending_object = objects[i];
            if (true == pending_object.gameObject.activeSelf)
            {
                continue;
            }

            obj = pending_object;
            break;
        }

        if (obj == null)
        {
            obj = Spawn();
        }

        obj.gameObject.SetActive(false);
        obj.gameObject.SetActive(true);

        if (null != OnSpawn)
        {
            OnSpawn(obj);
        }
        return obj;
    }
}
