using global::Priderel.Core.QAssoc.BaseClasses;

namespace Skyless.Assets.Code.Priderel.Core.QAssoc
{
    /// <summary>
    /// An effect that a story event has on a quality.
    /// </summary>
    public class EventQEffect : BaseQEffect
    {
    }
}
