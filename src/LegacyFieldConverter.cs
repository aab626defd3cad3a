/*
 * Editor tool that turns a legacy PlatformSet into a cell group. It works on a clone and adds
 * sorting groups to Far and Near children. It replaces ground sprites, monster spawners, item
 * spawners and decorations with FieldObjectMark markers, each holding a type and a string value.
 * It then removes the PlatformSet component, adds a jungle, boss or plain CellGroup based on the
 * target's type, and deactivates the source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Serialization;

using Sirenix.OdinInspector;
using System.Text.RegularExpressions;
using System;
using Field;

public class LegacyFieldConverter : SerializedMonoBehaviour
{
    /// <summary>
    /// Keeps data that was serialized under the field name "table".
    /// </summary>
    [FormerlySerializedAs("table")]
    [SerializeField]
    private Dictionary<int, string> cellConvert;

    [SerializeField]
    private Dictionary<string, string> monsterConvert;

    [Button]
    public void Convert(PlatformSet target)
    {
        // All edits go to the clone; the target itself is only deactivated at the end.
        PlatformSet instance = Instantiate(target);

        if (target.name.Contains("Platform Set"))
        {
            instance.name = $"Cell Group ({target.name.SplitTrim("Platform Set ")[1]})";
        }

        // 지상 관련
        foreach (Transform transform in instance.transform)
        {
            if (transform.name.Contains("Far"))
            {
                var sg = transform.gameObject.GetComponent<SortingGroup>();

                if (sg == null)
                {
                    sg = transform.gameObject.AddComponent<SortingGroup>();
                }

                sg.sortingLayerName = "Platform Set";
                sg.sortingOrder = -1;
            }

            if (transform.name.Contains("Near"))
            {
                var sg = transform.gameObject.GetComponent<SortingGroup>();

                if (sg == null)
                {
                    sg = transform.gameObject.AddComponent<SortingGroup>();
                }

                sg.sortingLayerName = "Platform Set";
                sg.sortingOrder = 1;
            }
        }

        SpriteRenderer[] srs;

        // Cell
        srs = instance.GetComponentsInChildren<SpriteRenderer>();
        // Far tiles need their own pattern, because the near pattern expects digits right after
        // "ground_" and so fails on "oj_sr_ground_far_5".
        Regex cellRegex = new Regex("oj_sr_ground_(?<num>\\d+)");
        Regex farCellRegex = new Regex("oj_sr_ground_far_(?<num>\\d+)");

        foreach (var sr in srs)
        {
            string name = sr.name;

            if (name.Contains("oj_sr_ground"))
            {
                // The check is case-sensitive and matches "far" anywhere in the name.
                bool isFar = name.Contains("far");

                Regex regex = isFar ? farCellRegex : cellRegex;
                Match match = regex.Match(name);

                if (!match.Success)
                {
                    Debug.LogError($"Don't Match {name}");
                }
                else
                {
                    int num = match.Groups["num"].Value.ToInt();
                    // A tile number missing from cellConvert throws here, which stops the
                    // conversion partway through the clone.
                    string value = cellConvert[num];

                    // 2번 삭제
                    if (!isFar)
                    {
                        // Front tiles 10 and 13 are forced to "x" whatever cellConvert says. For
                        // example, oj_sr_ground_13 is marked "x", while oj_sr_ground_far_13 keeps
                        // its mapped value.
                        if (num == 13 || num == 10)
                        {
                            value = "x";
                        }
                    }
                    
                    Transform parent = sr.transform.parent;

                    // 오브젝트 삭제
                    FieldObjectMark mark = new GameObject().AddComponent<FieldObjectMark>();
                    mark.transform.SetParent(parent);
                    mark.transform.position = sr.transform.position;

                    FieldObjectMark.Type type = isFar ? FieldObjectMark.Type.Cell_Back : FieldObjectMark.Type.Cell_Front;
                    mark.Mark(type, value);
                    DestroyImmediate(sr.gameObject);
                }
            }
        }

        // Monster Spawner
        Regex monsterSpawnerRegex = new Regex("Monster Spawner\\((?<name>.+)\\)\\(Clone\\)");
        foreach (var spawner in instance.GetComponentsInChildren<MonsterSpawner>())
        {
            string value = spawner.GetMonsterName();
            Transform parent = spawner.transform.parent;

            // 오브젝트 삭제
            FieldObjectMark mark = new GameObject().AddComponent<FieldObjectMark>();
            mark.transform.SetParent(parent);
            mark.transform.position = spawner.transform.position;
            Match match = monsterSpawnerRegex.Match(spawner.name);

            string monster_name;
            // A matched name must exist in monsterConvert. An unmatched name falls back to the
            // spawner's own monster name. If either path fails, the new marker is destroyed and
            // the spawner is kept.
            if (match.Success)
            {
                monster_name = match.Groups["name"].Value;

                if (!monsterConvert.ContainsKey(monster_name))
                {
                    Debug.LogError($"Can't Find {spawner.name}, {value}, {monster_name}");
                    DestroyImmediate(mark.gameObject);
                    continue;
                }

                monster_name = monsterConvert[monster_name];
            }
            else
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.Log("Match Error " + spawner.name + " : " + value);
                    DestroyImmediate(mark.gameObject);
                    continue;
                }

                monster_name = value;
            }

            mark.Mark(FieldObjectMark.Type.Monster, monster_name);
            DestroyImmediate(spawner.gameObject);
        }

        // Item Spawner
        foreach (var spawner in instance.GetComponentsInChildren<ItemSpawner>())
        {
            FieldObjectMark mark = new GameObject().AddComponent<FieldObjectMark>();
            mark.transform.SetParent(spawner.transform.parent);
            mark.transform.position = spawner.transform.position;

            ItemSpawner.Type type = spawner.GetItemType();
            // Item types other than Coin and Potion still get a marker, with a null value.
            string value = null;

            if (type == ItemSpawner.Type.Coin)
            {
                value = "Coin";
            }

            if (type == ItemSpawner.Type.Potion)
            {
                value = "Potion";
            }

            mark.Mark(FieldObjectMark.Type.FloatingObject, value);
            DestroyImmediate(spawner.gameObject);
        }

        // Renderers are fetched again on each call because the earlier steps destroyed objects.
        // Here the marker is added to the matching object itself and moved by dir, so a "tree"
        // sprite at y 5 ends at y 2.4.
        Action<string, string, Vector3, Action<GameObject>> convertDecorator =
            (string src, string dst, Vector3 dir, Action<GameObject> act) =>
        {
            srs = instance.GetComponentsInChildren<SpriteRenderer>();

            foreach (var sr in srs)
            {
                if (!sr.name.Contains(src))
                {
                    continue;
                }

                // The RandomSprite component is removed before marking.
                DestroyImmediate(sr.GetComponent<RandomSprite>());

                act?.Invoke(sr.gameObject);

                FieldObjectMark mark = sr.gameObject.AddComponent<FieldObjectMark>();
                mark.Mark(FieldObjectMark.Type.Decorator, dst);
                mark.transform.position += dir;
            }
        };

        // 장식물 돌아보기
        convertDecorator("tree", "tree", Vector3.down * 2.6f, null);
        convertDecorator("Tree", "tree", Vector3.down * 2.6f, null);
        convertDecorator("stone", "stone", Vector3.down * 2f, null);
        convertDecorator("Stone", "stone", Vector3.down * 2f, null);
        convertDecorator("glass", "glass", Vector3.zero, null);
        convertDecorator("Glass", "glass", Vector3.zero, null);
        // Bush objects also lose their Bush component, through the callback that runs before the
        // marker is added.
        convertDecorator("Bush", "bush", Vector3.zero, (GameObject g) =>
        {
            DestroyImmediate(g.GetComponent<Bush>());
        });

        target.gameObject.SetActive(false);
        GameObject go = instance.gameObject;
        // Destroys only the PlatformSet component; the GameObject survives and receives the cell
        // group component below.
        DestroyImmediate(instance);

        if (target is JunglePlatformSet)
        {
            go.AddComponent<Field.CellGroup_Jungle>();
        }
        else if (target is BossPlatformSet)
        {
            go.AddComponent<Field.CellGroup_Boss>();
        }
        else
        {
            go.AddComponent<Field.CellGroup>();
        }
        

        go.SetActive(true);
    }

    [Button]
    public void Convert(PlatformSet[] targets)
    {
        // Converts each target in array order, using the single-target overload.
        targets.ForEach(Convert);
    }
}
