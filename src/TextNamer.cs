/*
 * Declares an empty edit-mode component that requires a Text.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class TextNamer : MonoBehaviour
{
}
