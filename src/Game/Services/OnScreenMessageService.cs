/*
 * Keeps a single message view, which Init creates hidden under the HUD, and reuses it for each
 * Display call. The lines are joined with newlines and shown with the date, unless hideDate is
 * set. Init must run before Display, because _message is null until then.
 */
using System.Collections.Generic;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Game.Messages;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Shows messages in the view Prefabs/UI/Views/HUD/TransientMessage, dated with the captain's Date.
    /// </summary>
    public class OnScreenMessageService : IOnScreenMessageService
    {
        private readonly IUIDirector _director;
        private readonly ICharacterService _characterService;
        private readonly IWellKnownQualityProvider _qualities;
        private TransientMessage _message;

        public OnScreenMessageService(IUIDirector director, ICharacterService characterService, IWellKnownQualityProvider qualities)
        {
            _director = director;
            _characterService = characterService;
            _qualities = qualities;
        }

        public void Init()
        {
            _message = Object.Instantiate(Resources.Load<TransientMessage>("Prefabs/UI/Views/HUD/TransientMessage"), _director.HUD);
            _message.gameObject.SetActive(false);
        }

        public TransientMessage Display(List<string> messages, bool hideDate = false)
        {
            // With an effective Date level of 7, the date reads "Month 7". When the date is
            // hidden, null is passed in its place.
            var date = hideDate ? null : "Month " + _characterService.CurrentCharacter.GetEffectiveQualityLevel(_qualities.Date());
            _message.Show(string.Join("\n", messages), date);
            // The same instance is returned every time, so a later Display replaces what an
            // earlier caller holds.
            return _message;
        }
    }
}
