// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector), which only mark how the
// editor's inspector shows a field; and ValueDropdownList, the choices a dropdown offers.
using System;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public abstract class InspectorAttribute : Attribute
    {
    }

    public sealed class BoxGroupAttribute : InspectorAttribute
    {
        /// <summary>
        /// Each attribute constructor in this stub ignores its arguments and keeps nothing, unlike
        /// Odin, whose attributes store them (as BoxGroupAttribute does in GroupName) for the
        /// inspector to read.
        /// </summary>
        public BoxGroupAttribute(string group)
        {
        }
    }

    public sealed class DisplayAsStringAttribute : InspectorAttribute
    {
    }

    public sealed class EnableIfAttribute : InspectorAttribute
    {
        public EnableIfAttribute(string condition)
        {
        }
    }

    public sealed class HideLabelAttribute : InspectorAttribute
    {
    }

    public sealed class HorizontalGroupAttribute : InspectorAttribute
    {
    }

    public sealed class InlineButtonAttribute : InspectorAttribute
    {
        public InlineButtonAttribute(string action, string label)
        {
        }
    }

    public sealed class LabelTextAttribute : InspectorAttribute
    {
        public LabelTextAttribute(string text)
        {
        }
    }

    public sealed class LabelWidthAttribute : InspectorAttribute
    {
        public LabelWidthAttribute(float width)
        {
        }
    }

    public sealed class MinValueAttribute : InspectorAttribute
    {
        public MinValueAttribute(double minValue)
        {
        }
    }

    public sealed class PropertySpaceAttribute : InspectorAttribute
    {
        public float SpaceBefore { get; set; }
        public float SpaceAfter { get; set; }
    }

    public sealed class ReadOnlyAttribute : InspectorAttribute
    {
    }

    public sealed class SceneObjectsOnlyAttribute : InspectorAttribute
    {
    }

    public sealed class TitleAttribute : InspectorAttribute
    {
        public TitleAttribute(string title, bool bold = true, bool horizontalLine = true)
        {
        }
    }

    public sealed class TitleGroupAttribute : InspectorAttribute
    {
        public TitleGroupAttribute(string title)
        {
        }
    }

    public sealed class ValueDropdownAttribute : InspectorAttribute
    {
        public ValueDropdownAttribute(string valuesGetter)
        {
        }
    }
}

namespace Sirenix.OdinInspector
{
    public class ValueDropdownItem<T>
    {
        public ValueDropdownItem(string text, T value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; }
        public T Value { get; }
    }

    public class ValueDropdownList<T> : List<ValueDropdownItem<T>>
    {
        public void Add(string text, T value) => Add(new ValueDropdownItem<T>(text, value));
    }
}
