/*
 * Implements the heat consequence library, and neither the class nor the interface declares any
 * members.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class HeatConsequenceLibrary : IHeatConsequenceLibrary
    {
    }
}
