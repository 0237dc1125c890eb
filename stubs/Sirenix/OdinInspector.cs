// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector), as GDK_GameController writes them:
// they carry what the inspector reads and draw nothing. Not Odin's code.
using System;

namespace Sirenix.OdinInspector
{
    public class VerticalGroupAttribute : Attribute
    {
        public float PaddingTop;

        public VerticalGroupAttribute(string groupId) { }
    }

    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName) { }
    }

    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title, bool bold = true, bool horizontalLine = true) { }
    }

    /// <summary>
    /// Names the method that draws the field: (int value, GUIContent label) returning the value
    /// </summary>
    public class CustomValueDrawerAttribute : Attribute
    {
        public readonly string MethodName;

        public CustomValueDrawerAttribute(string methodName) { MethodName = methodName; }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, object optionalValue) { }
    }

    public class InlineButtonAttribute : Attribute
    {
        public InlineButtonAttribute(string methodName) { }
    }

    public class DisableInEditorModeAttribute : Attribute { }

    public class ReadOnlyAttribute : Attribute { }

    public class IndentAttribute : Attribute
    {
        public IndentAttribute(int level = 1) { }
    }

    /// <summary>
    /// ListElementLabelName names the member of each element that gives its label
    /// </summary>
    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool Expanded;
        public bool ShowIndexLabels;
        public bool DraggableItems;
        public string ListElementLabelName;
        public bool ShowPaging;
        public int NumberOfItemsPerPage;
    }
}
