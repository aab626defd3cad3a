/*
 * Monster subclass with no additions, behaving as `Monster` under its own type.
 */
using UnityEngine;

public class SiegeMinion : Monster
{
}
