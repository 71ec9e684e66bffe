using System;
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Data;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial
{
    /// <summary>
    /// A piece of advice, shown once when the captain's qualities meet its requirements.
    /// </summary>
    [Serializable]
    public class Tutorial
    {
        public string Header;
        public string Description;
        public List<EditableQualityRequirement> Requirements = new List<EditableQualityRequirement>();
    }
}
