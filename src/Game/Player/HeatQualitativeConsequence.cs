namespace Skyless.Assets.Code.Skyless.Game.Player
{
    /// <summary>
    /// What too much heat does to the locomotive.
    /// </summary>
    public static class HeatQualitativeConsequence
    {
        /// <summary>The faults that heat brings on, each shown on the HUD while it lasts.</summary>
        public enum ManifestEffect
        {
            ThrusterOff,
            ThrusterOverdrive,
            PrimaryWeaponOff,
            SecondaryWeaponOff
        }
    }
}
