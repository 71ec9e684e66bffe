/*
 * Checks the two enum helpers. Readable names come from any enum type, including DayOfWeek. Reward
 * experience is read per tier, and any value outside the tier enum, including a different enum
 * type, yields the same 57.
 */
using System;
using Skyless.Assets.Code.Skyless.UI.Enums;
using Xunit;

namespace Skyless.Tests
{
    public class EnumTests
    {
        [Fact]
        public void InteractionsReadAsTheirDescription()
        {
            Assert.Equal("Break Open", DiscoveryInteraction.GetHumanReadableName(DiscoveryInteraction.Type.BreakOpen));
            Assert.Equal("Monday", DiscoveryInteraction.GetHumanReadableName(DayOfWeek.Monday));
        }

        [Fact]
        public void TierRewardsReadTheirExperienceAndUnknownTiersGetTheFirst()
        {
            Assert.Equal(229, AgentTierReward.GetRewardExperience(AgentTierReward.Type.Tier4Exp229));
            Assert.Equal(57, AgentTierReward.GetRewardExperience((AgentTierReward.Type)9));
            Assert.Equal(57, AgentTierReward.GetRewardExperience(DayOfWeek.Friday));
        }
    }
}
