/*
 * Creates the footer view on the first display and keeps its first Text child. Each later
 * DisplayFooter only rewrites that text with the current character's location name.
 */
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    /// <summary>
    /// Makes the footer from the view Prefabs/UI/Views/HUD/Footer under the HUD, naming the
    /// captain's location.
    /// </summary>
    public class FooterController : IFooterController
    {
        private readonly IUIDirector _director;
        private readonly ICharacterService _characterService;

        public FooterController(IUIDirector director, ICharacterService characterService)
        {
            _director = director;
            _characterService = characterService;
        }

        private Text _location;

        public void DisplayFooter()
        {
            // Reusing the kept Text stops repeated calls from stacking copies under the HUD.
            // Unity's null check is also true once the Text is destroyed, which makes a fresh
            // footer.
            if (_location == null)
                _location = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/Views/HUD/Footer"), _director.HUD).GetComponentInChildren<Text>();
            _location.text = _characterService.CurrentCharacter.GeneratedWorld.LocationName;
        }
    }
}
