using Priderel.Interfaces.PresentationInterfaces;

namespace Priderel.Interfaces.ResultInterfaces
{
    /// <summary>
    /// A message about the outcome of something the player did, shown once it is presented.
    /// </summary>
    public interface ICoreMessage
    {
        IResultPresentation GetPresentation(IResultFormatter formatter);
    }
}
