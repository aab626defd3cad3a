/*
 * Dead returns true with no animation, and Hited does nothing.
 */
using UnityEngine;

public class ScareCrowAnimator : CharacterAnimator
{
    public override bool Dead()
    {
        return true;
    }

    public override void Hited()
    {
    }
}
