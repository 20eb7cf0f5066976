/*
 * Implements the payment interface's single operation by asking a request builder for a delegate
 * matching CloverPay and running it with the held client. Unlike the patron service, the result is
 * cast to a task of a response model type, so the reply body is read into that model before the
 * task completes. The public and explicit interface versions repeat the same steps.
 */
#pragma warning disable
namespace Refit.Implementation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using System.Threading;
    using System.Runtime.CompilerServices;

    [InfrastructureRefitInternalGenerated.Preserve]
    [System.Reflection.Obfuscation(Exclude=true)]
    internal static partial class GeneratedInfrastructure
    {
        [ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [InfrastructureRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        partial class InfrastructureApiISybevanPaymentApi : Infrastructure.Api.ISybevanPaymentApi
        {
            readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Both values are stored without checks and reused by every call.
            /// </summary>
            public InfrastructureApiISybevanPaymentApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public HttpClient Client { get; }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.Responses.CloverPayResponseModel> CloverPay(Infrastructure.Models.Api.Requests.CloverPayRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { data, cancellationToken };
                // The cast holds only if the builder's delegate yields a task of exactly this
                // response type, which follows from the lookup finding the interface method that
                // declares that return type.
                return (Task<Infrastructure.Models.Api.Responses.CloverPayResponseModel>) requestBuilder.BuildRestResultFuncForMethod("CloverPay", new Type[] { typeof(Infrastructure.Models.Api.Requests.CloverPayRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Interface callers reach this copy; keep it identical to the public CloverPay above.
            /// </summary>
            Task<Infrastructure.Models.Api.Responses.CloverPayResponseModel> global::Infrastructure.Api.ISybevanPaymentApi.CloverPay(Infrastructure.Models.Api.Requests.CloverPayRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { data, cancellationToken };
                return (Task<Infrastructure.Models.Api.Responses.CloverPayResponseModel>) requestBuilder.BuildRestResultFuncForMethod("CloverPay", new Type[] { typeof(Infrastructure.Models.Api.Requests.CloverPayRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
        }
    }
}
#pragma warning restore
