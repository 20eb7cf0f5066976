/*
 * Passes each HTTP request unchanged to the inner handler and lets any exception it raises reach
 * the caller.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace CloverApi.Api.Handlers
{
    /// <summary>
    /// Default inner handler is a new HttpClientHandler when none is supplied.
    /// </summary>
    public class LoggingMessageHandler : DelegatingHandler
    {
        public LoggingMessageHandler(HttpMessageHandler innerHandler = null)
            : base(innerHandler ?? new HttpClientHandler())
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                // Awaiting here makes asynchronous failures from the inner handler surface inside
                // this try block.
                return await base.SendAsync(request, cancellationToken);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
