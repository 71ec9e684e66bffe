using System.Collections.Generic;

namespace Skyless.Assets.Code.Skyless.Data
{
    /// <summary>
    /// A message to show on screen, line by line, and whether to show it without the date.
    /// </summary>
    public class AmbientMessageData
    {
        public List<string> Messages = new List<string>();
        public bool HideDate;
    }
}
