/*
 * Callback that receives, through OnOpenedFromUrl, URL parameters as a string dictionary.
 */
using System.Collections.Generic;

namespace Infrastructure.Services.Url
{
    public interface IUrlProcessor
    {
        void OnOpenedFromUrl(Dictionary<string, string> parameters);
    }
}
