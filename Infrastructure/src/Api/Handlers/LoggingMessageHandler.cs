/*
 * Sits in an HttpClient handler chain and forwards each request unchanged to its inner handler,
 * returning that handler's response as is.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.Api.Handlers
{
    public class LoggingMessageHandler : DelegatingHandler
    {
        /// <summary>
        /// With no inner handler given, it creates its own HttpClientHandler.
        /// </summary>
        public LoggingMessageHandler(HttpMessageHandler innerHandler = null) : base(innerHandler ?? new HttpClientHandler())
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                var response = await base.SendAsync(request, cancellationToken);

                return response;
            }
            catch (Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace, so
                // callers see the same failure as they would without this handler.
                throw;
            }
        }
    }
}
