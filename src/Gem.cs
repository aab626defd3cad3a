/*
 * Gives the champion a gem when the item is picked up.
 */
using UnityEngine;

public class Gem : Item
{
    protected override void Active(Champion champion)
    {
        champion.AcquireGem();
    }
}
