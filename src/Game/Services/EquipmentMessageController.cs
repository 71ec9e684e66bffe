using System;
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Shows the message in an alert whose only button is OK.
    /// </summary>
    public class EquipmentMessageController : IEquipmentMessageController
    {
        public void Basic(string title, string body, Action<List<Slot>> onClose, List<Slot> slots)
        {
            var alert = Alerter.WithTwoButtons(title, body, "OK", () => onClose(slots), string.Empty, true);
            alert.NoButton.gameObject.SetActive(false);
        }
    }
}
