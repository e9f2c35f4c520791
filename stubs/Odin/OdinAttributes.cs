// Stand-in for Odin Inspector: the editor attributes the scripts wear, with no behaviour.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Medium }
    public enum InfoMessageType { Info }

    public class FoldoutGroupAttribute : Attribute
    {
        /// <summary>
        /// Arguments are discarded here; Odin keeps them to lay out the inspector.
        /// </summary>
        public FoldoutGroupAttribute(string groupName, float order = 0) { }
    }

    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string groupName) { }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size) { }
    }

    public class InfoBoxAttribute : Attribute
    {
        public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info) { }
    }

    public class RequiredAttribute : Attribute { }
    public class ReadOnlyAttribute : Attribute { }
    public class InlinePropertyAttribute : Attribute { }
    public class ShowInInspectorAttribute : Attribute { }
}
