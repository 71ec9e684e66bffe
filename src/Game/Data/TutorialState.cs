using System.Collections.Generic;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    public class TutorialState
    {
        public bool TutorialsDisabled;

        /// <summary>The headers of the advice already shown.</summary>
        public HashSet<string> Shown = new HashSet<string>();
    }
}
