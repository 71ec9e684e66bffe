using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Priderel.Data;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    /// <summary>
    /// What the inspector's editing helpers offer to choose from.
    /// </summary>
    public static class EditorController
    {
        /// <summary>
        /// The name of every known quality, by id.
        /// </summary>
        public static Dictionary<int, string> GetQualities()
        {
            return QualityRepository.ReadAll().ToDictionary(q => q.Id, q => q.Name);
        }
    }
}
