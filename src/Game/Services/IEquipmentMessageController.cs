using System;
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Data;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IEquipmentMessageController
    {
        /// <summary>A message about some equipment; closing it calls back with that equipment's slots.</summary>
        void Basic(string title, string body, Action<List<Slot>> onClose, List<Slot> slots);
    }
}
