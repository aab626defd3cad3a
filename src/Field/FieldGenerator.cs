/*
 * Odin-serialized component with no fields or behaviour of its own.
 */
using UnityEngine;
using Sirenix;
using Sirenix.OdinInspector;

namespace Field
{
    public class FieldGenerator : SerializedMonoBehaviour
    {
    }
}
