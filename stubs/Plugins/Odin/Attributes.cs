// Stand-in for Sirenix Odin Inspector: the inspector attributes and enums src names; they do nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }
    public enum InlineEditorObjectFieldModes { Boxed, Foldout, Hidden, CompletelyHidden }
    public enum DictionaryDisplayOptions { OneLine, Foldout, CollapsedFoldout, ExpandedFoldout }
    public enum InfoMessageType { None, Info, Warning, Error }
    public enum ObjectFieldAlignment { Left, Center, Right }

    /// <summary>
    /// None of these attributes keep their constructor arguments or act on them, whereas Odin's own
    /// attributes store those arguments in fields that its editor drawers read.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public abstract class OdinAttribute : Attribute { }

    public sealed class ButtonAttribute : OdinAttribute { }
    public sealed class ReadOnlyAttribute : OdinAttribute { }
    public sealed class ShowInInspectorAttribute : OdinAttribute { }
    public sealed class HideLabelAttribute : OdinAttribute { }
    public sealed class EnumToggleButtonsAttribute : OdinAttribute { }
    public sealed class TableListAttribute : OdinAttribute { }
    public sealed class TableMatrixAttribute : OdinAttribute { public bool SquareCells; }
    public sealed class DictionaryDrawerSettings : OdinAttribute { public DictionaryDisplayOptions DisplayMode; }
    public sealed class FolderPathAttribute : OdinAttribute { public string ParentFolder; }
    public sealed class FilePathAttribute : OdinAttribute { public string ParentFolder; }
    public sealed class ValueDropdownAttribute : OdinAttribute { public ValueDropdownAttribute(string valuesGetter) { } }
    public sealed class OnValueChangedAttribute : OdinAttribute { public OnValueChangedAttribute(string action, bool includeChildren = false) { } }
    public sealed class EnableIfAttribute : OdinAttribute { public EnableIfAttribute(string condition) { } }
    public sealed class DisableIfAttribute : OdinAttribute { public DisableIfAttribute(string condition) { } }
    public sealed class ShowIfAttribute : OdinAttribute
    {
        public ShowIfAttribute(string condition, bool animate = true) { }
        public ShowIfAttribute(string condition, object optionalValue, bool animate = true) { }
    }
    public sealed class HideIfAttribute : OdinAttribute
    {
        public HideIfAttribute(string condition, bool animate = true) { }
    }
    public sealed class LabelWidthAttribute : OdinAttribute { public LabelWidthAttribute(float width) { } }
    public sealed class SuffixLabelAttribute : OdinAttribute { public SuffixLabelAttribute(string label, bool overlay = false) { } }
    public sealed class TitleAttribute : OdinAttribute { public TitleAttribute(string title) { } }
    public sealed class FoldoutGroupAttribute : OdinAttribute { public FoldoutGroupAttribute(string groupName) { } }
    public sealed class VerticalGroupAttribute : OdinAttribute { public VerticalGroupAttribute(string groupId) { } }
    public sealed class HorizontalGroupAttribute : OdinAttribute { public HorizontalGroupAttribute(string group, float width = 0) { } }
    public sealed class TabGroupAttribute : OdinAttribute { public TabGroupAttribute(string tab, bool useFixedHeight = false, float order = 0) { } }
    public sealed class TableColumnWidthAttribute : OdinAttribute
    {
        /// <summary>
        /// Resizable stays true whatever the constructor is given, unlike Odin, which stores both
        /// the width and the resizable flag.
        /// </summary>
        public bool Resizable = true;
        public TableColumnWidthAttribute(int width, bool resizable = true) { }
    }
    public sealed class InlineEditorAttribute : OdinAttribute
    {
        public InlineEditorAttribute(InlineEditorModes inlineEditorMode = InlineEditorModes.GUIOnly,
            InlineEditorObjectFieldModes objectFieldMode = InlineEditorObjectFieldModes.Boxed) { }
    }
    public sealed class PreviewFieldAttribute : OdinAttribute { public PreviewFieldAttribute(float height, ObjectFieldAlignment alignment) { } }
    public sealed class ValidateInputAttribute : OdinAttribute
    {
        public InfoMessageType MessageType;
        public ValidateInputAttribute(string condition) { }
    }
}
