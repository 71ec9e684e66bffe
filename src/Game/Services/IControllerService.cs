using System;
using Skyless.Assets.Code.Skyless.Game.Enums;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.UI.Interfaces;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Ties controls to what they do on each panel.
    /// </summary>
    public interface IControllerService
    {
        void InitControllerService(IStoryletController storyletController, IHoldController holdController, ITutorialService tutorialService);

        /// <summary>The action runs when the control is pressed while that panel is in front.</summary>
        void BindActionToPanel(PanelType panel, ControlOption option, Action action);
    }
}
