/*
 * Marks a spot where a coin or potion may appear. On Awake it hides its editor sprite, picks the
 * item prefab and rolls once whether it drops. Visit later takes a pooled copy and places it at
 * the spot as a child.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(SpriteRenderer))]
public class ItemSpawner : MonoBehaviour
{
    /// <summary>
    /// These bonus fractions are read in Awake, so they must be set before spawners wake; a value
    /// of 0.5 raises the potion weight from 0.4 to 0.6.
    /// </summary>
    public static float coinIncrease;
    public static float posionIncrease;

    public enum Type
    {
        Coin,
        Potion,
    }

    [OnValueChanged("UpdateSprite",false)]
    [SerializeField] Type type;

    Item item;
    bool isGenerated;

    float coinDropRate = 1.0f;
    float posionDropRate = 0.4f;

    /// <summary>
    /// Registers the prefab with the pooling system at 100 copies for coins and 10 for others, then
    /// takes one out.
    /// </summary>
    public static Item Generate(Item prefab)
    {
        if (prefab is Coin)
        {
            GameObjectPoolingSystem.TryAddPrefab<Item>(prefab, 100);
        }
        else
        {
            GameObjectPoolingSystem.TryAddPrefab<Item>(prefab, 10);
        }
        return GameObjectPoolingSystem.GetPooledObject(prefab);
    }

    public Type GetItemType()
    {
        return type;
    }

    void UpdateSprite()
    {
        var renderer = GetComponent<SpriteRenderer>();

        if (type == Type.Coin)
            renderer.sprite = ItemTable.GetCoinSprite();
        else if (type == Type.Potion)
            renderer.sprite = ItemTable.GetPosionSprite();
        else
            throw new System.Exception(type.ToString());
    }

    void Awake()
    {
        GetComponent<SpriteRenderer>().enabled = false;

        float dropWeight;
        Item item;
        if (type == Type.Coin)
        {
            dropWeight = coinDropRate;
            dropWeight *= (1.0f + coinIncrease);
            item = ItemTable.GetCoin();
        }
        else if (type == Type.Potion)
        {
            dropWeight = posionDropRate;
            dropWeight *= (1.0f + posionIncrease);
            item = ItemTable.GetPosion();
        }
        else
        {
            throw new System.Exception(type.ToString());
        }

        this.item = item;

        // Random.Range with floats includes 1.0, so a coin weight of 1.0 or more always drops.
        isGenerated = Random.Range(0, 1.0f) <= dropWeight;
    }

    public void Visit()
    {
        if (isGenerated)
        {
            var item =Generate(this.item);

            item.gameObject.SetActive(true);
            item.transform.SetParent(transform);
            item.transform.position = transform.position;
        }
    }
}
