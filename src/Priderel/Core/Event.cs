using System.Collections.Generic;
using System.Linq;
using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.QAssocExtensions;

namespace Priderel.Core
{
    /// <summary>
    /// A story event: drawn from its deck by its Distribution weight when its requirements are met.
    /// </summary>
    public class Event
    {
        public int Id;
        public string Name;
        public int Deck;
        public int Distribution = 1;
        public List<BaseQRequirement> Requirements = new List<BaseQRequirement>();

        public bool OpenFor(IPossessesQualities possessor)
        {
            return Requirements.OpenFor(possessor);
        }
    }
}
