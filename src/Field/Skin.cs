/*
 * A field skin asset holds cell, decorator and background sprites plus audio, alongside a static
 * selected skin that listeners follow. Cell sprites are found by matching the uppercase id in the
 * cellTypes grid and reading the same slot of the front or back sprite grid. Decorators and
 * backgrounds missing from a skin fall back to the default skin from FieldObjectTable. Use makes a
 * skin the selected one and notifies every registered listener.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Field {
    [CreateAssetMenu(menuName = "Field Skin")]
    public class Skin : SerializedScriptableObject {
        private static Skin _selected;
        private static event Action<Skin> OnUseSkin;

        public static Skin selected {
            // When nothing has been selected, falls back lazily to the table's default skin.
            get => _selected == null ? _selected = FieldObjectTable.GetDefaultSkin() : _selected;
            set => _selected = value;
        }

        //공용 이벤트 시스팀 for Skin 적용 이벤트
        public static void AddEvent(Action<Skin> action) {
            // The listener is called at once with the current skin instead of waiting for the next
            // Use. It then stays registered for later Use calls until RemoveEvent removes it.
            action.Invoke(selected);
            OnUseSkin += action;
        }

        public static void RemoveEvent(Action<Skin> action) {
            OnUseSkin -= action;
        }

        private const string CELL_HEADER = "Cell_";
        private const string FRONT_HEADER = "Cell_Front_";
        private const string BACK_HEADER = "Cell_Back_";

        [Header("Cell Types")]
        [TableMatrix(SquareCells = true), TabGroup("Cell Types"), SerializeField]
        private string[,] cellTypes;

        [Header("Front")]
        [TableMatrix(SquareCells = true), TabGroup("Front"), SerializeField]
        private Sprite[,] frontCells;

        [Header("Back")]
        [TableMatrix(SquareCells = true), TabGroup("Tmp"), SerializeField]
        private Sprite[,] tmpCells;

        [Header("Back")]
        [TableMatrix(SquareCells = true), TabGroup("Back"), SerializeField]
        private Sprite[,] backCells;

        [Header("Decoreator")]
        [TableMatrix(SquareCells = true), TabGroup("Decoreator"), SerializeField, DictionaryDrawerSettings(DisplayMode = DictionaryDisplayOptions.OneLine)]
        private Dictionary<string, Sprite[]> decorators;

        [Header("Background")]
        [TableMatrix(SquareCells = true), TabGroup("Background"), SerializeField, DictionaryDrawerSettings(DisplayMode = DictionaryDisplayOptions.OneLine)]
        private Dictionary<string, Sprite> backgrounds;

        [SerializeField]
        private AudioClip env;

        [SerializeField]
        private AudioClip bgm;

        /// <summary>
        /// Grids start at 8 by 3 in the constructor; tmpCells is not allocated there.
        /// </summary>
        private const int cellWidth = 8;
        private const int cellHeight = 3;

        public Skin() {
            cellTypes = new string[cellWidth, cellHeight];
            frontCells = new Sprite[cellWidth, cellHeight];
            backCells = new Sprite[cellWidth, cellHeight];
        }

        //----------함수----------
        public AudioClip GetBgm() => bgm;
        public AudioClip GetEnv() => env;

        private Sprite GetCell(Sprite[,] group, string id) {
            // The position found in cellTypes indexes into the given grid, so both grids must
            // share cellTypes' layout. An unknown id returns null instead of throwing.
            for(int x = 0; x < cellTypes.GetLength(0); x++) {
                for(int y = 0; y < cellTypes.GetLength(1); y++) {
                    if(cellTypes[x, y] == id.ToUpper())
                        return group[x, y];
                }
            }

            return null;
        }

        public Sprite GetCellSprite(Cell.Type type, string id) {
            var cells = default(Sprite[,]);
            if(type == Cell.Type.Back) cells = backCells;
            if(type == Cell.Type.Front) cells = frontCells;
            return GetCell(cells, id);
        }

        public Sprite[] GetDecorator(string id) {
            if(!decorators.ContainsKey(id)) {
                var defaultSkin = FieldObjectTable.GetDefaultSkin();
                // The default skin throws when it lacks the id, which also ends the fallback chain
                // instead of recursing.
                if(this == defaultSkin) throw new Exception(id);
                return defaultSkin.GetDecorator(id);
            }
            return decorators[id];
        }

        public Sprite GetBackground(string id) {
            if(!backgrounds.ContainsKey(id)) {
                var defaultSkin = FieldObjectTable.GetDefaultSkin();
                if(this == defaultSkin) throw new Exception(id);
                return defaultSkin.GetBackground(id);
            }
            return backgrounds[id];
        }

        [Button]
        public void Use() {
            selected = this;
            OnUseSkin?.Invoke(this);
        }

        public override string ToString() => $"Skin({name})";
    }
}
