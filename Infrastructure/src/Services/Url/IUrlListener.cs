/*
 * Callback that receives a new URL's parameters as a string-to-string dictionary.
 */
using System.Collections.Generic;

namespace Infrastructure.Services.Url
{
    public interface IUrlListener
    {
        void OnGetNewUrl(Dictionary<string, string> parameters);
    }
}
