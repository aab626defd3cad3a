/*
 * Shows floating damage numbers drawn from a pool of ten text objects created under this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DamageText : AdvStaticComponent<DamageText>
{
    [SerializeField] DamageTextInstance prefab;
    GameObjectPool<DamageTextInstance> pool;


	// Use this for initialization
    protected override void Initialize()
    {
        pool = new GameObjectPool<DamageTextInstance>(prefab, 10, transform);
	}

    public static void Float(int damage, Vector3 position, Color color)
    {
        // Shifts the number up to half a unit left or right at random, so repeated hits on one
        // spot don't stack exactly.
        instance.Float_(damage, position + UnityEngine.Random.Range(-0.5f, 0.5f) * Vector3.right, color);
    }

    void Float_(int damage, Vector3 position, Color color)
    {
        var instance = pool.GetPooledObject();
        instance.Float(damage, position, color);
    }
}
