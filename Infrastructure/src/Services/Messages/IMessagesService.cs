/*
 * Message inbox contract: FetchMessages starts a load without returning anything, GetMessages
 * awaits the list, and OnNewMessagesChanged carries a bool flag.
 */
using Infrastructure.Models.UI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Infrastructure.Services.Messages
{
    public interface IMessagesService
    {
        void FetchMessages();

        void ReadMessages(IEnumerable<NewsMessageViewModel> messages);

        Task<List<NewsMessageViewModel>> GetMessages();

        event EventHandler<bool> OnNewMessagesChanged;
    }
}
