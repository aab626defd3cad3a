/*
 * Gives the champion a coin when the item is picked up.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Coin : Item
{
    protected override void Active(Champion champion)
    {
        champion.AcquireCoin();
    }
}
