/*
 * Hands work to other apps: dialling a phone number, composing an email to a recipient list,
 * sharing text and opening a map at coordinates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Infrastructure.Services.ExternalInteractor
{
    public interface IExternalInteractorService
    {
        void OpenPhoneApp(string phone);

        Task OpenEmailAppAsync(string subject, string body, List<string> recipients);

        Task ShareTextAsync(string contentToShare, string title);

        Task OpenMapAppAsync(double latitude, double longitude);
    }
}
