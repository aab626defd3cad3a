/*
 * Measures a platform set from its Ground-layer colliders, caches its spawners, and triggers those
 * spawners when the set is visited. Visit activates the set and runs every spawner's Visit only
 * once until Leave clears the flag. OnVisible is raised when a renderer on this object becomes
 * visible. GetId takes the id part from a cloned prefab name.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class PlatformSet : MonoBehaviour
{
    public event Action OnVisible;
    public float right { get; private set; } = 0;
    public float left { get; private set; } = 0;
    public float top { get; private set; } = 0;
    public float bottom { get; private set; } = 0;
    public float height { get; private set; } = 0;
    public float width { get; private set; } = 0;

    [SerializeField]
    private Transform platforms;
    MonsterSpawner[] monsterSpawners;
    ItemSpawner[] itemSpawners;
    bool isVisited;

    public virtual void Awake()
    {
        // calc size
        foreach (var col in platforms.GetComponentsInChildren<Collider2D>())
        {
            if (col.gameObject.layer != LayerMask.NameToLayer("Ground")) continue;
            // Extents start at 0, so the set's own origin is always inside them. For example, a
            // single Ground collider spanning x 2 to 5, with localPosition.x at 0, gives right 5
            // and left 0.
            right = Mathf.Max(right, col.bounds.max.x - transform.localPosition.x);
            left = Mathf.Min(left, col.bounds.min.x - transform.localPosition.x);
            top = Mathf.Max(top, col.bounds.max.y - transform.localPosition.y);
            bottom = Mathf.Min(bottom, col.bounds.min.y - transform.localPosition.y);
        }

        height = top - bottom;
        width = right - left;

        monsterSpawners = GetComponentsInChildren<MonsterSpawner>();
        itemSpawners = GetComponentsInChildren<ItemSpawner>();
    }
    public string GetId()
    {
        // "Platform Set 12(Clone)" gives "12", and so does "Platform Set12(Clone)". A name that
        // doesn't match is returned unchanged.
        string pattern = @"Platform Set\s?(?<id>.+)\(Clone\)";
        Match match = Regex.Match(name, pattern);
        if (!match.Success)
        {
            return name;
        }
        return match.Groups["id"].Value;
    }

    void OnBecameVisible()
    {
        OnVisible?.Invoke();
    }

    public void Visit()
    {
        gameObject.SetActive(true);

        // A repeat Visit without a Leave only reactivates the object and does not spawn again.
        if (isVisited) return;
        if (monsterSpawners != null)
        {
            monsterSpawners.ForEach(m => m.Visit());
        }

        if (itemSpawners != null)
        {
            itemSpawners.ForEach(i => i.Visit());
        }
        isVisited = true;
    }

    public void Leave()
    {
        // Clearing the flag lets the next Visit run the spawners again.
        isVisited = false;
        gameObject.SetActive(false);
    }
}
