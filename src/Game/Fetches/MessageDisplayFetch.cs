/*
 * Collects core messages in a lazily created list and hands them out either raw or converted to
 * presentations through a formatter. The Get methods leave the list intact, while the Flush
 * methods return its content and empty it. The challenge flush takes out only difficulty roll
 * success and failure messages and leaves the rest queued.
 */
using System.Collections.Generic;
using System.Linq;
using Priderel.Core.Result.DifficultyMessages;
using Priderel.Interfaces.PresentationInterfaces;
using Priderel.Interfaces.ResultInterfaces;
using Skyless.Assets.Code.Priderel.Core.Interfaces;

namespace Skyless.Assets.Code.Skyless.Game.Fetches
{
    public class MessageDisplayFetch : IMessageDisplayFetch
    {
        private IList<ICoreMessage> _messages;

        /// <summary>
        /// Creates the backing list on first access, so every member can use it without a null
        /// check.
        /// </summary>
        private IList<ICoreMessage> messages
        {
            get
            {
                if (_messages == null)
                    _messages = new List<ICoreMessage>();
                return _messages;
            }
        }

        public void AddMessage(ICoreMessage message)
        {
            if(message!=null)
                messages.Add(message);
        }

        /// <summary>
        /// Returns the stored list itself, so changes the caller makes alter the queued messages.
        /// </summary>
        public IList<ICoreMessage> GetMessagesAsList()
        {
            return messages;
        }

        public IList<IResultPresentation> GetMessagesAsPresentations(IResultFormatter formatter)
        {
            return messages.Select(x => x.GetPresentation(formatter)).ToList();
        }

        public IEnumerable<ICoreMessage> FlushMessagesAsList()
        {
            // Copies before clearing, because returning the stored list would hand back a list
            // that Clear then empties.
            var returnList = new List<ICoreMessage>();
            returnList.AddRange(messages);
            messages.Clear();
            return returnList;
        }

        public IEnumerable<IResultPresentation> FlushMessagesAsPresentations(IResultFormatter formatter)
        {
            var returnList = messages.Select(m => m.GetPresentation(formatter)).ToList();
            messages.Clear();
            return returnList;
        }

        public IEnumerable<IResultPresentation> FlushChallengeMessagesAsPresentations(IResultFormatter formatter)
        {
            // Matches exact runtime types, so a subclass of either difficulty message is not
            // picked up.
            var challengeMessages =
                messages.Where(
                    m =>
                        m.GetType() == typeof (DifficultyRollSuccessMessage) ||
                        m.GetType() == typeof (DifficultyRollFailureMessage)).ToList();

            foreach (var challengeMessage in challengeMessages)
            {
                messages.Remove(challengeMessage);
            }


            // Select is lazy: presentations are built when the caller enumerates the result, and
            // built again on each enumeration.
            return challengeMessages.Select(x => x.GetPresentation(formatter));
        }

        public void ClearMessages()
        {
            messages.Clear();
        }
    }
}
