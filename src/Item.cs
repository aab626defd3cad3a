/*
 * Base for pickups. Touching a Champion-tagged collider plays the optional sound and applies the
 * subclass's Active effect. Acquired then raises OnAcquired, plays a pickup effect and deactivates
 * the item.
 */
using System;
using UnityEngine;

public abstract class Item : PoolableComponent
{
    public event Action OnAcquired;
    [SerializeField] AudioClip sound;

    public void Acquired()
    {
        if (OnAcquired != null)
            OnAcquired();
        EffectAnimator.Play("get", transform.position);
        gameObject.SetActive(false);
    }

    protected abstract void Active(Champion champion);

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Champion")
            return;

        var champion = collision.GetComponentInParent<Champion>();

        if (sound != null)
            AudioManager.PlaySound(sound);

        Active(champion);
        Acquired();
    }
}
