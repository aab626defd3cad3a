/*
 * Keeps one pool per prefab component in a static instance and hands out reusable copies.
 * TryAddPrefab creates a pool the first time a prefab is registered, or tops an existing pool up
 * to the requested size. GetPooledObject returns an inactive copy from that prefab's pool and
 * creates one when none is free. A copy counts as free only while its GameObject is inactive, so
 * callers give one back by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// 클래스 : 풀링 시스템을 총괄하는 시스템.
/// 상속 : AdvStaticComponent
/// 기능 : 풀
/// </summary>
public class Pooling : AdvStaticComponent<Pooling>
{
    private Dictionary<Component, Pool> prefabToPool;

    #region 초기화
    protected override void Initialize()
    {
        base.Initialize();
        prefabToPool = new Dictionary<Component, Pool>();
    }
    #endregion

    #region 풀 추가, 검색

    /// <summary>
    /// 프리팹을 등록합니다. 없을 경우 새로 생성합니다.
    /// </summary>
    /// <param name="prefab">프리팹 (또는 GameObject) </param>
    /// <param name="initialCount">최대 초기 생성 개체 수</param>
    public static void TryAddPrefab(Component prefab, int initialCount)
    {
        instance._TryAddPrefab(prefab, initialCount);
    }
    private void _TryAddPrefab(Component prefab, int initialCount)
    {
        Pool pool;
        if (!prefabToPool.ContainsKey(prefab))
        {
            pool = new Pool(prefab, initialCount);
            prefabToPool.Add(prefab, pool);
        }
        else
        {
            pool = prefabToPool[prefab];
            // The pool only grows: with capacity 3 and initialCount 5, two more are spawned; with
            // capacity 5 and initialCount 3, nothing changes.
            if (pool.capacity < initialCount)
            {
                int missing = initialCount - pool.capacity;
                for (int i = 0; i < missing; i++)
                {
                    pool.Spawn();
                }
            }
        }
    }

    public static T GetPooledObject<T>(T prefab) where T : Component
    {
        return instance._GetPooledObject(prefab);
    }
    private T _GetPooledObject<T>(T prefab) where T : Component
    {
        // The cast holds because every instance in a pool is cloned from the prefab that serves as
        // its key.
        return (T)prefabToPool.Get(prefab).GetPooledObject();
    }
    #endregion

    #region 풀 유지 클래스
    private class Pool
    {
        private List<Component> pooleds;
        private Component prefab;
        private Action<Component> OnSpawn;
        private Action<Component> OnInitialize;
        private Transform holder;

        public Pool(Component prefab, int initialCount)
        {
            this.prefab = prefab;
            pooleds = new List<Component>();
            holder = new GameObject(string.Format("Holder({0})", prefab)).transform;
            for (int i = 0; i < initialCount; i++)
            {
                Spawn();
            }
        }
        /// <summary>
        /// Counts every instance, active or not.
        /// </summary>
        public int capacity { get => pooleds.Count; }
        public Component GetPooledObject()
        {
            Component target = pooleds.FirstOrDefault(p => !p.gameObject.activeSelf);
            if (target == null)
            {
                target = Spawn();
            }
            target.gameObject.SetActive(true);
            return target;
        }
        public Component Spawn()
        {
            var go = UnityEngine.Object.Instantiate(prefab);
            // New instances start inactive so they count as free, and they are grouped under the
            // holder in the scene hierarchy.
            go.gameObject.SetActive(false);
            go.transform.SetParent(holder);
            pooleds.Add(go);
            return go;
        }
    }
    #endregion
}
