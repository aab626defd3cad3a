/*
 * Declares a champion type that keeps all of Champion's behaviour unchanged.
 */
using UnityEngine;

public class Ahri : Champion
{
}
