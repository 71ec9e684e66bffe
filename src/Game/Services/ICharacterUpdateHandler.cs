namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Runs the captain's time, supplies, fuel, heat and terror as the game goes on.
    /// </summary>
    public interface ICharacterUpdateHandler
    {
        float HaloSuppliesMultiplier { get; }
        void Initialise(ICharacterService characterService, IEquipmentService equipmentService);
        void FuelReduction(float deltaTime);
        void FuelReductionPercentage(float percent);
        bool HeatIncrease(int heatIncrease, bool evenIfTimeFrozen = false);
        bool IsPlayerOverheated();
        void OverheatStateUpdate(float deltaTime);
        void TerrorIncrease(float deltaTime, int terrorState, bool lightsOn);
        int GetTerrorState();
    }
}
