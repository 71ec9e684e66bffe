/*
 * Checks that the sprite provider finds a sprite by exact, case-sensitive name, that Sovereigns is
 * not found by name, and that Sovereigns is reached only through the interface property.
 */
using Skyless.Assets.Code.Skyless.UI.Providers;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class WellKnownSpriteProviderTests : EngineTest
    {
        [Fact]
        public void HighwayQualitiesAreFoundByNameAndGoodsOnlyByProperty()
        {
            var provider = ScriptableObject.CreateInstance<WellKnownSpriteProvider>();
            provider.Iron = Sprite("Iron");
            provider.Sovereigns = Sprite("Sovereigns");

            Assert.Same(provider.Iron, provider.GetByName("Iron"));
            Assert.Null(provider.GetByName("iron"));
            Assert.Null(provider.GetByName("Sovereigns"));
            Assert.Same(provider.Sovereigns, ((IWellKnownSpriteProvider)provider).Sovcereigns);
        }
    }
}
