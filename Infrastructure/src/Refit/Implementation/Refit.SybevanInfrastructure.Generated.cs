/*
 * Implements the CRM service interface: GetActiveTheme packs the access key and token, gets the
 * matching request delegate from the shared builder by method name and parameter types, runs it
 * with the held client, and casts the result to the theme response task.
 */
#pragma warning disable
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Runtime.CompilerServices;
    
    [InfrastructureRefitInternalGenerated.Preserve]
    [System.Reflection.Obfuscation(Exclude=true)]
    internal static partial class GeneratedInfrastructure
    {
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [InfrastructureRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        partial class InfrastructureApiICrmService : Infrastructure.Api.ICrmService
        {
            readonly IRequestBuilder requestBuilder;
    
            /// <summary>
            /// Stores the client and builder as given; nothing is validated until the first call
            /// uses them.
            /// </summary>
            public InfrastructureApiICrmService(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
    
            public HttpClient Client { get; }
    
            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.Crm.ActiveThemeResponse> GetActiveTheme(string accessKey, CancellationToken cancellationToken)
            {
                // The key goes into the object array in declared order; a null key is passed on
                // unchanged, and how it reaches the request depends on the interface method's
                // definition.
                var arguments = new object[] { accessKey, cancellationToken };
                return (Task<Infrastructure.Models.Api.Crm.ActiveThemeResponse>) requestBuilder.BuildRestResultFuncForMethod("GetActiveTheme", new Type[] { typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Interface callers land here; the body duplicates the public method and must stay in
            /// step with it.
            /// </summary>
            Task<Infrastructure.Models.Api.Crm.ActiveThemeResponse> global::Infrastructure.Api.ICrmService.GetActiveTheme(string accessKey, CancellationToken cancellationToken)
            {
                var arguments = new object[] { accessKey, cancellationToken };
                return (Task<Infrastructure.Models.Api.Crm.ActiveThemeResponse>) requestBuilder.BuildRestResultFuncForMethod("GetActiveTheme", new Type[] { typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
        }
    }
}
#pragma warning restore
