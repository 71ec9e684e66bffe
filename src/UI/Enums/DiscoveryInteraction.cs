/*
 * Gives display names for discovery interactions from each member's Description attribute, so
 * BreakOpen shows as "Break Open". GetHumanReadableName looks up the field named by the value's
 * text and returns the attribute's text, or the member name itself when the field has no
 * Description.
 */
using System;
using System.ComponentModel;

namespace Skyless.Assets.Code.Skyless.UI.Enums
{
    public class DiscoveryInteraction
    {
        [Description("Interaction")]
        public enum Type
        {
            [Description("Interact")]
            Interact,
            [Description("Loot")]
            Loot,
            [Description("Break Open")]
            BreakOpen,
            [Description("Smash through")]
            SmashThrough,
        }

        public DiscoveryInteraction()
        {

        }

        public static string GetHumanReadableName(Enum e)
        {
            string enumName = e.ToString();
            System.Type type = e.GetType();
            System.Reflection.FieldInfo fi = type.GetField(enumName);
            DescriptionAttribute attribute = Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) as DescriptionAttribute;
            if (attribute != null)
            {
                return attribute.Description;
            }

            return enumName;
        }
    }
}
