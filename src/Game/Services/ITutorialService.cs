using Skyless.Assets.Code.Skyless.Procgen;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Gives the captain advice as they play.
    /// </summary>
    public interface ITutorialService
    {
        /// <summary>Reads the advice the game can give.</summary>
        void Init();

        /// <summary>Shows each piece of advice not yet shown whose requirements the captain now meets,
        /// unless advice is turned off or the game is paused.</summary>
        void CheckIfTutorialShouldFire();

        /// <summary>The ship entered a zone of that effect: advice kept for such zones may now show.</summary>
        void UpdateTerrorEffect(NodeZone.ETerrorEffect terrorEffect);
    }
}
