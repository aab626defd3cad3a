/*
 * Empty singleton asset type with no fields or methods.
 */
using UnityEngine;

namespace Field {
    public class FieldTable : SingletonScriptableObject<FieldTable> {
    }
}
