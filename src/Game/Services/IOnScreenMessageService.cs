using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Messages;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IOnScreenMessageService
    {
        /// <summary>Makes the message's view.</summary>
        void Init();

        /// <summary>Shows the lines (with the date, unless hidden) for a few seconds.</summary>
        TransientMessage Display(List<string> messages, bool hideDate = false);
    }
}
