/*
 * Base for anything sold in the store. It supplies id-based name and content lookup, and a
 * Purchase method that checks CanPurchased, then raises OnPurchased and after it OnUpdate.
 * Subclasses do the charging inside OnPurchased handlers.
 */
using System;
using UnityEngine;

public abstract class Product
{
    public string id { get; private set; }
    protected string contentId;
    public virtual string GetName() { return Translator.GetText(id); }
    public virtual string GetContent() { return Translator.GetText(contentId); }
    public event Action OnUpdate, OnPurchased;

    public abstract Credit GetPrice();

    public abstract bool CanPurchased();
    public Product(string id)
    {
        this.id = id;
        // Content text keys are always the id followed by "_content".
        contentId = id + "_content";
    }

    /// <summary>
    /// Returns false and logs an error when the product cannot be bought. Otherwise the purchase
    /// handlers run before the update listeners, so listeners see the new state.
    /// </summary>
    public bool Purchase()
    {
        if(!CanPurchased())
        {
            Debug.LogError("Can't Purchase " + id);
            return false;
        }
        if(OnPurchased != null)
            OnPurchased();
        if(OnUpdate != null)
            OnUpdate();
        return true;
    }

    protected void ForceUpdate()
    {
        if(OnUpdate != null)
            OnUpdate();
    }
}
