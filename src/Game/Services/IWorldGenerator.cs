using System;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IWorldGenerator
    {
        /// <summary>Places the region's scenes in the world in place of the ones there, calls
        /// onLoaded, then onFinished.</summary>
        void LoadRegion(Region region, Action onLoaded, Action onFinished);
    }
}
