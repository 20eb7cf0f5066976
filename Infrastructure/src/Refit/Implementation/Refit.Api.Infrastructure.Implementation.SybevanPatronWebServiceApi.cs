/*
 * Implements the patron web service interface by handing each call to a request builder, which
 * turns the interface method's definition into an HTTP request sent through the held client. Each
 * of the three operations exists twice, once as a public method and once as an explicit interface
 * implementation. Both copies run the same steps: pack the arguments, look the method up by name
 * and parameter types, invoke the returned delegate with the client and arguments, and cast its
 * result. The client and builder are set once in the constructor and shared by every call.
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
        partial class InfrastructureApiISybevanPatronWebServiceApi : Infrastructure.Api.ISybevanPatronWebServiceApi
        {
            /// <summary>
            /// Shared by every call and supplies the delegate that does the request work; the
            /// constructor does not check it, so a null builder fails at the first call rather than
            /// at construction.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            /// <inheritdoc />
            public HttpClient Client { get; }

            public InfrastructureApiISybevanPatronWebServiceApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                this.Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetRewardInformation(Infrastructure.Models.Api.Requests.DataRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The array order must match the Type array on the next line, data first and token
                // second, because the delegate reads the arguments by position.
                var arguments = new object[] { data, cancellationToken };
                // The name and Type array together select the interface method, so changing a
                // parameter type in the interface without updating this array breaks the lookup;
                // the raw response is handed back for the caller to read.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetRewardInformation", new Type[] { typeof(Infrastructure.Models.Api.Requests.DataRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> PayByGiftCard(Infrastructure.Models.Api.Requests.PayByGiftCardDto data, System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { data, cancellationToken };
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("PayByGiftCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.PayByGiftCardDto), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> ReUploadCustomerPoints(object data, System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { data, cancellationToken };
                // The lookup lists System.Object because the interface declares data as object, so
                // it matches that declaration whatever runtime type the caller passes.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("ReUploadCustomerPoints", new Type[] { typeof(System.Object), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Calls made through the interface land here rather than on the public method above;
            /// the body repeats that method, so a change to one must be mirrored in the other.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanPatronWebServiceApi.GetRewardInformation(Infrastructure.Models.Api.Requests.DataRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { data, cancellationToken };
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetRewardInformation", new Type[] { typeof(Infrastructure.Models.Api.Requests.DataRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanPatronWebServiceApi.PayByGiftCard(Infrastructure.Models.Api.Requests.PayByGiftCardDto data, System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { data, cancellationToken };
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("PayByGiftCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.PayByGiftCardDto), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanPatronWebServiceApi.ReUploadCustomerPoints(object data, System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { data, cancellationToken };
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("ReUploadCustomerPoints", new Type[] { typeof(System.Object), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
        }
    }
}
#pragma warning restore
