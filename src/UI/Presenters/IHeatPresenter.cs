/*
 * Contract for the heat gauge: Heat and MaxHeat can only be set, overheating and cooling are
 * signalled, the bar can be halved, and the full-steam calls match the HUD's.
 */
namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    public interface IHeatPresenter
    {
        int Heat { set; }
        int MaxHeat { set; }
        void Init();
        void Overheated();
        void Cooled();
        void SetHalfBar(bool half);
        void OnFullSteamEngageStart(float engagedHeatPercent);
        void OnFullSteamEngageStop();
        void OnFullSteamEngageComplete();
        void OnFullSteamDisengageStart();
        void OnFullSteamDisengageStop();
        void OnFullSteamDisengageComplete();
        void SetFullSteamChargePercentage(float percent);
    }
}
