/*
 * Marker attribute with no members or logic of its own.
 */
using System;

namespace Field {
    internal class HideOnInspectorAttribute : Attribute {
    }
}
