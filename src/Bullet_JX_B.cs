/*
 * Adds nothing to `Bullet`, keeping its behaviour under its own type.
 */
using UnityEngine;

public class Bullet_JX_B : Bullet
{
}
