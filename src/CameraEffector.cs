/*
 * Play loads the Resources prefab named ef_ plus the effect name and spawns it as a child of the
 * camera, logging an error when it is absent.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraEffector : AdvStaticComponent<CameraEffector>
{
    public static void Play(string effectName)
    {
        var effect = Resources.Load($"ef_{effectName}") as GameObject;

        if (effect == null)
        {
            Debug.LogError($"{effectName.Fill("White")}이 존재하지 않음");
            return;
        }

        Instantiate(effect, instance.transform);
    }
}
