/*
 * Start cell group type that adds nothing to CellGroup.
 */
using UnityEngine;

namespace Field
{
    public class CellGroup_Start : CellGroup
    {
    }
}
