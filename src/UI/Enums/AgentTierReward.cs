/*
 * Maps agent tier rewards to experience amounts stored as numbers in each member's Description
 * attribute. GetRewardExperience finds the field named by the value's text, reads its attribute by
 * reflection and parses it, so Tier3Exp171 yields 171. A value with no matching field, such as an
 * undefined number, or with no attribute yields 57.
 */
using System;
using System.ComponentModel;

namespace Skyless.Assets.Code.Skyless.UI.Enums
{
    public class AgentTierReward
    {
        [Description("Interaction")]
        public enum Type
        {
            [Description("57")]
            Tier1Exp57 = 1,
            [Description("114")]
            Tier2Exp114 = 2,
	        [Description("171")]
            Tier3Exp171 = 3,
            [Description("229")]
            Tier4Exp229 = 4,
            [Description("286")]
            Tier5Exp286 = 5,
            [Description("343")]
            Tier6Exp343 = 6,
            [Description("400")]
            Tier7Exp400 = 7,
        }

        public AgentTierReward()
        {
        }

        public static int GetRewardExperience(Enum e)
        {
            string enumName = e.ToString();
            System.Type type = e.GetType();
            System.Reflection.FieldInfo fi = type.GetField(enumName);
            DescriptionAttribute attribute = fi == null ? null : Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) as DescriptionAttribute;
            if (attribute != null)
            {
                // int.Parse throws if a Description is not a whole number.
                return int.Parse(attribute.Description);
            }
            return 57;
        }
    }
}
