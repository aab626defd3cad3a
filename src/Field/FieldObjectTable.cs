/*
 * A singleton asset maps marks to field object prefabs. A cell prefab is found by position: the
 * uppercase id is searched for in the cellTypes grid, and the prefab in the same row and column of
 * the front or back grid is returned. Spawners, bushes, decorators, beacons and walls each have a
 * single prefab. Floating object prefabs are looked up by their type.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Field {
    [Serializable]
    public class FieldObjectTable : SingletonScriptableObject<FieldObjectTable> {
        [Serializable]
        public struct MarkData {
            public string mark;
            [PreviewField(50, ObjectFieldAlignment.Center)]
            public FieldObject obj;
        }

        [SerializeField]
        private Skin defaultSkin;

        [SerializeField]
        private MarkData none;

        [Header("Cell Types")]
        [TableMatrix(SquareCells = true), TabGroup("CellType"), SerializeField]
        private string[,] cellTypes;

        [Header("Front")]
        [TableMatrix(SquareCells = true), TabGroup("Front"), SerializeField]
        private FieldObject[,] frontCells;

        [Header("Back")]
        [TableMatrix(SquareCells = true), TabGroup("Back"), SerializeField]
        private FieldObject[,] backCells;

        [SerializeField]
        private Bush bush;
        [SerializeField]
        private Decorator decorator;
        [SerializeField]
        private Spawner spawner;
        [SerializeField]
        private Beacon beacon;
        [SerializeField]
        private FieldObject wall;

        [SerializeField]
        private Dictionary<FloatingObject.Type, FloatingObject> floatingObjects;

        //----------함수----------
        public static FieldObject GetCell(FieldObjectMark.Type type, string id) {
            var array = default(FieldObject[,]);
            if (type == FieldObjectMark.Type.Cell_Back) array = instance.backCells;
            if (type == FieldObjectMark.Type.Cell_Front) array = instance.frontCells;

            // Linear search over the whole grid where the first match wins, so a duplicate name in
            // cellTypes shadows later ones. Entries are compared with id.ToUpper(), so only
            // uppercase grid names can match; e.g. id "grass" matches "GRASS".
            for (int i = 0; i < instance.cellTypes.GetLength(0); i++) {
                for (int ii = 0; ii < instance.cellTypes.GetLength(1); ii++) {
                    if (instance.cellTypes[i, ii] == id.ToUpper())
                        return array[i, ii];
                }
            }

            // No grid entry matched, and the exception carries the failing id.
            throw new Exception(id);
        }

        public static Skin GetDefaultSkin() => instance.defaultSkin;
        public static Spawner GetSpawner() => instance.spawner;
        public static Bush GetBush() => instance.bush;
        public static Decorator GetDecorator() => instance.decorator;
        public static Beacon GetBeacon() => instance.beacon;
        public static FieldObject GetWall() => instance.wall;

        public static FloatingObject GetFloatingObject(FloatingObject.Type type) {
            // A type with no prefab throws with the type's name instead of failing on the
            // dictionary lookup.
            if (!instance.floatingObjects.ContainsKey(type)) throw new Exception(type.ToString());
            return instance.floatingObjects[type];
        }
    }
}
