/*
 * Contract for the HUD: DisplayHUD makes it, and the full-steam calls report each start, stop and
 * completion of engaging or disengaging, plus the charge.
 */
namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    public interface IHUDController
    {
        /// <summary>Makes the HUD and binds it to the captain.</summary>
        void DisplayHUD();
        void OnFullSteamEngageStart(float engagedHeatPercent);
        void OnFullSteamEngageStop();
        void OnFullSteamEngageComplete();
        void OnFullSteamDisengageStart();
        void OnFullSteamDisengageStop();
        void OnFullSteamDisengageComplete();
        void SetFullSteamChargePercentage(float percent);
    }
}
