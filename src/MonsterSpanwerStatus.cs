/*
 * Overwrites the status of each character spawned through the attached FieldObjectMark with the
 * status set in the inspector.
 */
using UnityEngine;
using Field;

[RequireComponent(typeof(FieldObjectMark))]
public class MonsterSpanwerStatus : MonoBehaviour
{
    [SerializeField]
    private Status status;
    private void Awake()
    {
        var mark = GetComponent<FieldObjectMark>();
        mark.AddCharacterSpawnEvent((ch) =>
        {
            ch.ForceSetStatus(status);
        });
    }
}
