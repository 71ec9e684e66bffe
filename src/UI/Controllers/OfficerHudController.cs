using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    /// <summary>
    /// Makes the officers' HUD from the view Prefabs/UI/Views/HUD/OfficerHud under the HUD.
    /// </summary>
    public class OfficerHudController : IOfficerHudController
    {
        private readonly IUIDirector _director;

        public OfficerHudController(IUIDirector director)
        {
            _director = director;
        }

        public void DisplayHud(IFooterController footer)
        {
            Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/Views/HUD/OfficerHud"), _director.HUD);
        }
    }
}
