/*
 * A serializable record holding only a store item's id.
 */
using System;

[Serializable]
public class StoreItemData
{
    public string id;
}
