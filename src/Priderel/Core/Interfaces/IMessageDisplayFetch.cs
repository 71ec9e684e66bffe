/*
 * Declares how result messages are added, read back raw or as presentations built by a supplied
 * formatter, and cleared.
 */
using System.Collections.Generic;
using Priderel.Interfaces.PresentationInterfaces;
using Priderel.Interfaces.ResultInterfaces;

namespace Skyless.Assets.Code.Priderel.Core.Interfaces
{
    /// <summary>
    /// Holds result messages until they are shown.
    /// </summary>
    public interface IMessageDisplayFetch
    {
        void AddMessage(ICoreMessage message);
        IList<ICoreMessage> GetMessagesAsList();
        /// <summary>
        /// The formatter is passed on each call, so the same messages can be rendered by different
        /// formatters.
        /// </summary>
        IList<IResultPresentation> GetMessagesAsPresentations(IResultFormatter formatter);
        IEnumerable<ICoreMessage> FlushMessagesAsList();
        IEnumerable<IResultPresentation> FlushMessagesAsPresentations(IResultFormatter formatter);
        IEnumerable<IResultPresentation> FlushChallengeMessagesAsPresentations(IResultFormatter formatter);
        void ClearMessages();
    }
}
