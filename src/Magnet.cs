/*
 * Pulls "Item"-tagged FloatingObjects toward this object once they enter its circle trigger.
 * Entering items go into a list. Each physics step moves every active item a fixed distance toward
 * the magnet. An item leaves the list when its OnAcquired fires, through a handler that
 * unsubscribes itself, or when FixedUpdate finds it inactive. Changing force in the Odin inspector
 * calls UpdateArea, and SetRadius pushes a new radius into the collider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Sirenix.OdinInspector;

[RequireComponent(typeof(CircleCollider2D))]
public class Magnet : MonoBehaviour
{
    /// <summary>
    /// Removals are collected here and applied after the loop, so the items list is never changed
    /// while it is being indexed.
    /// </summary>
    List<Field.FloatingObject> toRemoves = new List<Field.FloatingObject>();

    [OnValueChanged("UpdateArea")]
    [SerializeField]
    private float force;
    float radius;

    /// <summary>
    /// The collider is looked up on first use, so the accessor also works before Awake.
    /// </summary>
    CircleCollider2D _area;
    CircleCollider2D area
    {
        get
        {
            if (_area == null)
            {
                _area = GetComponent<CircleCollider2D>();
            }
            return _area;
        }
    }

    List<Field.FloatingObject> items;

    void Awake()
    {
        items = new List<Field.FloatingObject>();
    }
    public void SetRadius(float radius)
    {
        this.radius = radius;
        UpdateArea();
    }

    void UpdateArea()
    {
        area.radius = radius;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Item") return;

        Field.FloatingObject item = collision.GetComponent<Field.FloatingObject>();
        if (item == null)
        {
            Debug.LogError("Manget", collision.name);
            Analytics.CustomEvent("EXCEPTION_MAGNET_ITEM_" + collision.name);
            return;
        }
        // This check stops an item that re-enters the trigger from being added twice and from
        // getting a second OnAcquired handler.
        if (items.Contains(item)) return;
        items.Add(item);

        // Once the item is acquired it leaves the list and drops this handler, so it is not moved
        // any further.
        System.Action onAcquired = null;
        onAcquired = delegate
        {
            items.Remove(item);
            item.OnAcquired -= onAcquired;
        };
        item.OnAcquired += onAcquired;
    }

    void FixedUpdate()
    {
        if (items.Count == 0)
        {
            return;
        }

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (!item.gameObject.activeSelf)
            {
                toRemoves.Add(item);
                continue;
            }
            var pos = (transform.position - item.transform.position);
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so items move force units per
            // second whatever their distance. For example, force 5 with a 0.02 s step moves 0.1
            // units per step.
            pos = pos.normalized * force * Time.deltaTime;
            item.transform.position += pos;
        }
        foreach (var item in toRemoves)
        {
            items.Remove(item);
        }
        toRemoves.Clear();
    }
}
