/*
 * Implements the infrastructure API interface by handing every call to Refit's IRequestBuilder
 * instead of building HTTP requests by hand. Each method packs its arguments into an object array
 * in declaration order, asks the builder for a request function by method name and parameter-type
 * list, runs that function against the shared HttpClient, and casts the returned object to the
 * declared task type. The only state is the client and builder set once in the constructor, and no
 * method depends on another, so calls can be made in any order. Each interface method appears
 * twice, as a public method and as an explicit interface member with the same body. Calls made
 * through an interface reference reach the explicit member. Return shapes vary between wrapped
 * response models, a rewards wrapper, plain lists, a raw string and a version model, and each cast
 * must match its interface declaration.
 */
#pragma warning disable
namespace Refit.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using System.Threading;
    using System.Runtime.CompilerServices;

    [ExcludeFromCodeCoverage]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [InfrastructureRefitInternalGenerated.Preserve]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [System.Reflection.Obfuscation(Exclude=true)]
    internal static partial class GeneratedInfrastructure
    {
        [ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [InfrastructureRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        partial class InfrastructureApiISybevanInfrastructureApi : Infrastructure.Api.ISybevanInfrastructureApi
        {
            /// <summary>
            /// One builder serves all methods of this interface; it finds each method by the name
            /// string and parameter types passed below.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            /// <inheritdoc />
            public HttpClient Client { get; }

            /// <summary>
            /// Client and builder are stored unchecked; a null here surfaces only on the first
            /// request.
            /// </summary>
            public InfrastructureApiISybevanInfrastructureApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Client is a get-only auto-property, so this constructor is the only place it is
                // set; every request from this instance uses the same HttpClient for the
                // instance's whole lifetime.
                this.Client = client;
                // The builder is readonly and shared by the public and explicit members alike, so
                // both entry points of a method resolve their lookup against this one instance.
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>> AuthenticateMember(string memberAuth, System.Threading.CancellationToken cancellationToken)
            {
                // memberAuth comes first to match its place in the interface signature; the
                // builder reads arguments by position, not by name.
                var arguments = new object[] { memberAuth, cancellationToken };
                // The method name string and this type array must match the interface declaration
                // exactly, or the lookup throws when the method runs.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>>) requestBuilder.BuildRestResultFuncForMethod("AuthenticateMember", new Type[] { typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> CreateNewMember(Infrastructure.Models.Api.Requests.CreateNewMemberRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The request model is passed through unchanged; how it is serialised is decided
                // by the attributes on the interface method.
                var arguments = new object[] { data, cancellationToken };
                // The result is a response wrapper around the new member; the cast must match the
                // declared return type or it fails at run time.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("CreateNewMember", new Type[] { typeof(Infrastructure.Models.Api.Requests.CreateNewMemberRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> SendMemberOtp(Infrastructure.Models.Api.Requests.SendMemberOtpRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The non-generic response wrapper is used here, so callers get only status fields
                // and no payload back.
                var arguments = new object[] { data, cancellationToken };
                // Worked example: SendMemberOtp(model, token) packs {model, token}, looks up
                // "SendMemberOtp" with {SendMemberOtpRequestModel, CancellationToken}, runs the
                // returned function with Client, and casts the object to the task of the
                // non-generic wrapper; because that is not a raw HttpResponseMessage, Refit faults
                // the task with an ApiException on a non-success status.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("SendMemberOtp", new Type[] { typeof(Infrastructure.Models.Api.Requests.SendMemberOtpRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>> AuthenticateMemberOtp(string memberAuth, Infrastructure.Models.Api.Requests.AuthenticateMemberOtpRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Three values in interface order: the auth string, then the body model, then the
                // token; reordering them breaks the position mapping.
                var arguments = new object[] { memberAuth, data, cancellationToken };
                // The type array lists String before the request model; it has to stay in step
                // with the argument array above.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>>) requestBuilder.BuildRestResultFuncForMethod("AuthenticateMemberOtp", new Type[] { typeof(System.String), typeof(Infrastructure.Models.Api.Requests.AuthenticateMemberOtpRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.Responses.BaseRewardsResponseModel<List<Infrastructure.Models.Api.Responses.RewardsTierResponseModel>>> GetMemberRewards(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // memberId is boxed into the object array; the Int32 entry in the type list is
                // what lets the builder pick the right method.
                var arguments = new object[] { memberId, cancellationToken };
                // This call returns a rewards wrapper type instead of the common response wrapper,
                // so callers must not treat it like the other member calls.
                return (Task<Infrastructure.Models.Api.Responses.BaseRewardsResponseModel<List<Infrastructure.Models.Api.Responses.RewardsTierResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberRewards", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.RewardRedemptionHistoryResponseModel>>> GetRewardsHistory(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Only the member id and token are sent; the returned history list may be empty
                // for a member with no redemptions.
                var arguments = new object[] { memberId, cancellationToken };
                // The List type inside the cast must match the interface exactly; a different
                // collection type makes the cast fail.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.RewardRedemptionHistoryResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetRewardsHistory", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardCatalogResponseModel>>> GetGiftCardsCatalog(System.Threading.CancellationToken cancellationToken)
            {
                // The catalog takes no member argument, so the array holds only the token.
                var arguments = new object[] { cancellationToken };
                // The type list has a single entry because the interface method has no other
                // parameters.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardCatalogResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetGiftCardsCatalog", new Type[] { typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.TransactionResponseModel>>> GetMemberTransactions(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Same shape as the other per-member lookups: member id first, token last.
                var arguments = new object[] { memberId, cancellationToken };
                // Several lookups here share the type list {Int32, CancellationToken}, so only the
                // name string tells them apart; a wrong name would call another interface method,
                // and the cast would then throw InvalidCastException unless the two return types
                // happened to be the same.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.TransactionResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberTransactions", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MemberOfferResponseModel>>> GetMemberOffers(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // The argument order matches the interface; the token is always the last element.
                var arguments = new object[] { memberId, cancellationToken };
                // For memberId 7 the array becomes {7 boxed as object, token}; the Int32 in the
                // type list is the declared parameter type written here, not something read from
                // the boxed value.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MemberOfferResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberOffers", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> GetMember(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Returns the same member response model that sign-up and profile updates return.
                var arguments = new object[] { memberId, cancellationToken };
                // The method returns the cast task without awaiting it, so failures from the HTTP
                // exchange appear only when the caller awaits, while a failed method lookup throws
                // straight from this line.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetMember", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> UpdateMember(int memberId, Infrastructure.Models.Api.Requests.UpdateProfileRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // memberId precedes the profile model, matching the interface parameter order.
                var arguments = new object[] { memberId, data, cancellationToken };
                // The update returns the member model, so callers can refresh local state from the
                // reply.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("UpdateMember", new Type[] { typeof(System.Int32), typeof(Infrastructure.Models.Api.Requests.UpdateProfileRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> ChangePassword(int memberId, Infrastructure.Models.Api.Requests.ChangePasswordRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The password request model travels as the second argument; the member id is kept
                // separate from the body.
                var arguments = new object[] { memberId, data, cancellationToken };
                // A password change returns the member model, like the profile update.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("ChangePassword", new Type[] { typeof(System.Int32), typeof(Infrastructure.Models.Api.Requests.ChangePasswordRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> DeleteMember(int memberId, Infrastructure.Models.Api.Requests.DeleteAccountRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Deletion also takes a request body, not just the member id.
                var arguments = new object[] { memberId, data, cancellationToken };
                // Even deletion is typed to return the member model; the cast must keep that type.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("DeleteMember", new Type[] { typeof(System.Int32), typeof(Infrastructure.Models.Api.Requests.DeleteAccountRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> AssociateGiftCardToMember(int memberId, string cardNumber, Infrastructure.Models.Api.Requests.AssociateGiftCardToMemberRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Four values: member id, card number, body, token; card number is a string, so
                // leading characters and zeros are kept as given.
                var arguments = new object[] { memberId, cardNumber, data, cancellationToken };
                // The String entry here stands for cardNumber; moving it in either array
                // desynchronises the lookup.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("AssociateGiftCardToMember", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.AssociateGiftCardToMemberRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> SendGiftCardToMember(int memberId, string cardNumber, Infrastructure.Models.Api.Requests.SendGiftCardToMemberRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Sending a card uses the same four-value layout as associating one; only the body
                // model type differs.
                var arguments = new object[] { memberId, cardNumber, data, cancellationToken };
                // The SendGiftCardToMemberRequestModel type in the list is what separates this
                // lookup from the similar card calls.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("SendGiftCardToMember", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.SendGiftCardToMemberRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> RemoveMemberGiftCard(int memberId, string cardNumber, Infrastructure.Models.Api.Requests.RemoveMemberGiftCardRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Removal also sends a body alongside the card number.
                var arguments = new object[] { memberId, cardNumber, data, cancellationToken };
                // Returns the bare response wrapper with no payload.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("RemoveMemberGiftCard", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.RemoveMemberGiftCardRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardResponseModel>>> GetMembersCards(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Lists the member's own cards; the result list can be empty.
                var arguments = new object[] { memberId, cancellationToken };
                // The cast names List of GiftCardResponseModel; the wrapper's payload is
                // deserialised into that list type, and a change to the element type must be made
                // here and in the interface together.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMembersCards", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MessageResponseModel>>> GetMemberMessages(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Message list for one member; details are fetched separately by message id.
                var arguments = new object[] { memberId, cancellationToken };
                // Same per-member layout as GetMembersCards; only the name string and the message
                // list type in the cast separate the two lookups.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MessageResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberMessages", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.MsgResponseModel>> GetMemberMessageDetails(int memberId, string messageId, System.Threading.CancellationToken cancellationToken)
            {
                // messageId is a string, unlike the numeric member id.
                var arguments = new object[] { memberId, messageId, cancellationToken };
                // Worked example: GetMemberMessageDetails(5, "m1", token) packs {5, "m1", token}
                // and looks up {Int32, String, CancellationToken}; swapping the Int32 and String
                // entries would match no method.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.MsgResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberMessageDetails", new Type[] { typeof(System.Int32), typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> UpdateMemberMessage(int memberId, string messageId, Infrastructure.Models.Api.Requests.UpdateMemberMessageRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The update sends a body for a single message, identified by member id and
                // message id.
                var arguments = new object[] { memberId, messageId, data, cancellationToken };
                // The four-entry type list puts the request model third, after member id and
                // message id, exactly as the array above does.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("UpdateMemberMessage", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.UpdateMemberMessageRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<string> GetCityByZipCode(string zipCode, System.Threading.CancellationToken cancellationToken)
            {
                // The reply is a raw string, not a wrapper, so callers get no status fields and
                // must handle empty text themselves.
                var arguments = new object[] { zipCode, cancellationToken };
                // The cast to Task of string must match the interface; changing that return type
                // needs both this line and the interface updated.
                return (Task<string>) requestBuilder.BuildRestResultFuncForMethod("GetCityByZipCode", new Type[] { typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<List<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel>> GetMemberHistoryTransactions(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Takes a request model instead of a member id, and returns a plain list rather
                // than a wrapped response.
                var arguments = new object[] { data, cancellationToken };
                // The order API has a method with the same name that returns a raw
                // HttpResponseMessage; the two are separate interfaces with separate lookups.
                return (Task<List<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberHistoryTransactions", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel> GetOrderStatus(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Shares its name and request model with the order API's GetOrderStatus but
                // returns a typed model here.
                var arguments = new object[] { data, cancellationToken };
                // This typed variant deserialises the body into TransactionHistoryResponseModel
                // and faults with an ApiException on a non-success status, whereas the order API
                // variant hands back the response whatever its status.
                return (Task<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel>) requestBuilder.BuildRestResultFuncForMethod("GetOrderStatus", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<List<Infrastructure.Models.Api.Responses.PromoResponseModel>> GetPromotions(Infrastructure.Models.Api.Requests.GetPromosRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The promotions result is an unwrapped list.
                var arguments = new object[] { data, cancellationToken };
                // With a plain list as the result there is no wrapper to carry status fields, so a
                // failed request shows up only as an exception when the task is awaited.
                return (Task<List<Infrastructure.Models.Api.Responses.PromoResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetPromotions", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetPromosRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> PurchaseGiftCard(Infrastructure.Models.Api.Requests.GiftCardChargeRequest data, int memberId, bool isGift, System.Threading.CancellationToken cancellationToken)
            {
                // Argument order here is body, member id, flag, token; the body comes first,
                // unlike the member calls above.
                var arguments = new object[] { data, memberId, isGift, cancellationToken };
                // The Boolean in the type list belongs to isGift; dropping or moving it makes the
                // lookup fail.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("PurchaseGiftCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.GiftCardChargeRequest), typeof(System.Int32), typeof(System.Boolean), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> AddFundsToGiftCard(Infrastructure.Models.Api.Requests.AddFundsRequestModel data, string cardNumber, int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Order is body, card number, member id, token, which differs from the card calls
                // that put member id first.
                var arguments = new object[] { data, cardNumber, memberId, cancellationToken };
                // The type list must follow the same unusual order as the argument array above.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("AddFundsToGiftCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.AddFundsRequestModel), typeof(System.String), typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> ValidateCard(Infrastructure.Models.Api.Requests.ValidateCardRequest data, System.Threading.CancellationToken cancellationToken)
            {
                // Card validation sends only a body and returns the bare wrapper.
                var arguments = new object[] { data, cancellationToken };
                // A non-success reply faults the returned task with an ApiException when awaited,
                // rather than arriving as a wrapper with failure fields.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("ValidateCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.ValidateCardRequest), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<string>> CreateOrder(Infrastructure.Models.Api.Requests.CreateOrderRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The order is created from a single request model.
                var arguments = new object[] { data, cancellationToken };
                // The payload is a string inside the wrapper; the cast must keep the string type
                // argument.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<string>>) requestBuilder.BuildRestResultFuncForMethod("CreateOrder", new Type[] { typeof(Infrastructure.Models.Api.Requests.CreateOrderRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<Infrastructure.Models.Api.Responses.MobileVersionResponseModel> GetVersionData(Infrastructure.Enums.MobileOperationSystem operationSystem)
            {
                // This is the only method in the interface with no cancellation token, so the
                // array holds just the enum value.
                var arguments = new object[] { operationSystem };
                // The type list has only the enum; adding a token to the interface means updating
                // both arrays.
                return (Task<Infrastructure.Models.Api.Responses.MobileVersionResponseModel>) requestBuilder.BuildRestResultFuncForMethod("GetVersionData", new Type[] { typeof(Infrastructure.Enums.MobileOperationSystem) } )(Client, arguments);
            }
            /// <summary>
            /// From here on, the explicit interface members repeat the public methods one by one;
            /// each pair must be kept identical.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>> global::Infrastructure.Api.ISybevanInfrastructureApi.AuthenticateMember(string memberAuth, System.Threading.CancellationToken cancellationToken)
            {
                // Calls made through an ISybevanInfrastructureApi reference run this body, not the
                // public AuthenticateMember, so an edit made only to the public method would not
                // reach interface callers.
                var arguments = new object[] { memberAuth, cancellationToken };
                // With memberAuth "abc" the lookup key is "AuthenticateMember" plus {String,
                // CancellationToken}, and the awaited value is the int payload carried inside the
                // wrapper.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>>) requestBuilder.BuildRestResultFuncForMethod("AuthenticateMember", new Type[] { typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Interface callers creating a member come through here; the signature must list the
            /// same parameter types as the type array below.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.CreateNewMember(Infrastructure.Models.Api.Requests.CreateNewMemberRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The request model is stored by reference in the array, so whatever state it has
                // when the request function reads it is what gets serialised.
                var arguments = new object[] { data, cancellationToken };
                // Returns the member model wrapper; a non-success status faults the task with an
                // ApiException instead of producing a wrapper.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("CreateNewMember", new Type[] { typeof(Infrastructure.Models.Api.Requests.CreateNewMemberRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of SendMemberOtp; its body returns the non-generic wrapper, so
            /// there is no payload to read on success.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.SendMemberOtp(Infrastructure.Models.Api.Requests.SendMemberOtpRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries, model then token, in interface order.
                var arguments = new object[] { data, cancellationToken };
                // The type list {SendMemberOtpRequestModel, CancellationToken} is the only thing
                // besides the name that selects this method.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("SendMemberOtp", new Type[] { typeof(Infrastructure.Models.Api.Requests.SendMemberOtpRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Three-parameter explicit member; the string comes before the request model, as in
            /// the public version.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>> global::Infrastructure.Api.ISybevanInfrastructureApi.AuthenticateMemberOtp(string memberAuth, Infrastructure.Models.Api.Requests.AuthenticateMemberOtpRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Worked example: ("abc", model, token) becomes {"abc", model, token}; placing the
                // model first would hand the wrong value to each parameter position.
                var arguments = new object[] { memberAuth, data, cancellationToken };
                // The cast expects the int payload wrapper, the same result type as
                // AuthenticateMember.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<int>>) requestBuilder.BuildRestResultFuncForMethod("AuthenticateMemberOtp", new Type[] { typeof(System.String), typeof(Infrastructure.Models.Api.Requests.AuthenticateMemberOtpRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// The only explicit member whose result uses the rewards wrapper rather than
            /// BaseResponseModel.
            /// </summary>
            Task<Infrastructure.Models.Api.Responses.BaseRewardsResponseModel<List<Infrastructure.Models.Api.Responses.RewardsTierResponseModel>>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMemberRewards(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // memberId is boxed into the object array; the token follows it.
                var arguments = new object[] { memberId, cancellationToken };
                // The cast names the rewards wrapper around a list of tier models; using the
                // common wrapper type here would throw InvalidCastException.
                return (Task<Infrastructure.Models.Api.Responses.BaseRewardsResponseModel<List<Infrastructure.Models.Api.Responses.RewardsTierResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberRewards", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Reward history for one member comes through this explicit member.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.RewardRedemptionHistoryResponseModel>>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetRewardsHistory(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Same two-entry layout as the other per-member calls.
                var arguments = new object[] { memberId, cancellationToken };
                // Lookup by "GetRewardsHistory" with {Int32, CancellationToken}; the list inside
                // the wrapper holds redemption history models.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.RewardRedemptionHistoryResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetRewardsHistory", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// The only explicit member in this interface that takes just a token.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardCatalogResponseModel>>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetGiftCardsCatalog(System.Threading.CancellationToken cancellationToken)
            {
                // A one-element array; the builder receives no arguments other than the token.
                var arguments = new object[] { cancellationToken };
                // The single-entry type list must stay in step with the one-element array above.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardCatalogResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetGiftCardsCatalog", new Type[] { typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Transaction list for one member; compare GetMemberHistoryTransactions, which takes a
            /// request model and returns an unwrapped list.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.TransactionResponseModel>>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMemberTransactions(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Member id boxed first, token second.
                var arguments = new object[] { memberId, cancellationToken };
                // Only the name string "GetMemberTransactions" separates this lookup from
                // GetMemberOffers and GetMember, which have the same type list.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.TransactionResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberTransactions", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Offers for one member, reached through the interface.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MemberOfferResponseModel>>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMemberOffers(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries in interface order.
                var arguments = new object[] { memberId, cancellationToken };
                // The cast names a list of MemberOfferResponseModel inside the common wrapper.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MemberOfferResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberOffers", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Single-member lookup; its result type is the same member model wrapper that
            /// UpdateMember, ChangePassword, DeleteMember and CreateNewMember return.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMember(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // For memberId 42 the array is {42, token}.
                var arguments = new object[] { memberId, cancellationToken };
                // Because several methods share this return type, a wrong name string here would
                // not fail the cast and would quietly call a different endpoint.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetMember", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Profile update through the interface; the member id and the body model arrive as
            /// separate parameters.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.UpdateMember(int memberId, Infrastructure.Models.Api.Requests.UpdateProfileRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The order id, body, token matches the type list {Int32,
                // UpdateProfileRequestModel, CancellationToken}.
                var arguments = new object[] { memberId, data, cancellationToken };
                // The reply is cast to the member model wrapper, the same type GetMember returns.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("UpdateMember", new Type[] { typeof(System.Int32), typeof(Infrastructure.Models.Api.Requests.UpdateProfileRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Password change through the interface; the parameter shape is the same as
            /// UpdateMember, but the body type differs.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.ChangePassword(int memberId, Infrastructure.Models.Api.Requests.ChangePasswordRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The body is the second element, between the id and the token.
                var arguments = new object[] { memberId, data, cancellationToken };
                // ChangePasswordRequestModel in the type list is what distinguishes this lookup
                // from the other {Int32, model, token} members.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("ChangePassword", new Type[] { typeof(System.Int32), typeof(Infrastructure.Models.Api.Requests.ChangePasswordRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Deletion through the interface, with a body model alongside the member id.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.DeleteMember(int memberId, Infrastructure.Models.Api.Requests.DeleteAccountRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Three entries: id, DeleteAccountRequestModel, token.
                var arguments = new object[] { memberId, data, cancellationToken };
                // The cast uses the member model wrapper, even though the call deletes the member.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.GetMemberResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("DeleteMember", new Type[] { typeof(System.Int32), typeof(Infrastructure.Models.Api.Requests.DeleteAccountRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Card association through the interface; cardNumber stays a string, so a value such
            /// as "0012" keeps its leading zeros.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.AssociateGiftCardToMember(int memberId, string cardNumber, Infrastructure.Models.Api.Requests.AssociateGiftCardToMemberRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The four entries are id, card number, body, token, in that order.
                var arguments = new object[] { memberId, cardNumber, data, cancellationToken };
                // The type list must hold Int32, String, the association model and
                // CancellationToken in the same order as the array.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("AssociateGiftCardToMember", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.AssociateGiftCardToMemberRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of SendGiftCardToMember; it has the same four-parameter shape
            /// as the other card members.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.SendGiftCardToMember(int memberId, string cardNumber, Infrastructure.Models.Api.Requests.SendGiftCardToMemberRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Same positional layout as AssociateGiftCardToMember.
                var arguments = new object[] { memberId, cardNumber, data, cancellationToken };
                // The result is the non-generic wrapper, so success carries no payload.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("SendGiftCardToMember", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.SendGiftCardToMemberRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Card removal through the interface; it needs the member id, card number and a body.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.RemoveMemberGiftCard(int memberId, string cardNumber, Infrastructure.Models.Api.Requests.RemoveMemberGiftCardRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Four entries; the body model sits third.
                var arguments = new object[] { memberId, cardNumber, data, cancellationToken };
                // RemoveMemberGiftCardRequestModel in the type list separates this lookup from the
                // associate and send calls, which share the first two types.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("RemoveMemberGiftCard", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.RemoveMemberGiftCardRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Lists the member's cards through the interface.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardResponseModel>>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMembersCards(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Member id boxed first, token second.
                var arguments = new object[] { memberId, cancellationToken };
                // The cast's List of GiftCardResponseModel must match the interface declaration
                // exactly.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.GiftCardResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMembersCards", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Message list through the interface; each element's detail is fetched with
            /// GetMemberMessageDetails.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MessageResponseModel>>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMemberMessages(int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries in interface order.
                var arguments = new object[] { memberId, cancellationToken };
                // Lookup "GetMemberMessages" with {Int32, CancellationToken}.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<List<Infrastructure.Models.Api.Responses.MessageResponseModel>>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberMessages", new Type[] { typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Message detail through the interface, taking both an int member id and a string
            /// message id.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.MsgResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMemberMessageDetails(int memberId, string messageId, System.Threading.CancellationToken cancellationToken)
            {
                // Worked example: (5, "m1", token) becomes {5, "m1", token}.
                var arguments = new object[] { memberId, messageId, cancellationToken };
                // The cast expects the wrapper around MsgResponseModel, not the
                // MessageResponseModel used by the list call.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<Infrastructure.Models.Api.Responses.MsgResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberMessageDetails", new Type[] { typeof(System.Int32), typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Message update through the interface; the body model follows both ids.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.UpdateMemberMessage(int memberId, string messageId, Infrastructure.Models.Api.Requests.UpdateMemberMessageRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Four entries: id, message id, body, token.
                var arguments = new object[] { memberId, messageId, data, cancellationToken };
                // The non-generic wrapper is returned, so the caller gets status fields only.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("UpdateMemberMessage", new Type[] { typeof(System.Int32), typeof(System.String), typeof(Infrastructure.Models.Api.Requests.UpdateMemberMessageRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Zip code lookup through the interface; the result is a bare string.
            /// </summary>
            Task<string> global::Infrastructure.Api.ISybevanInfrastructureApi.GetCityByZipCode(string zipCode, System.Threading.CancellationToken cancellationToken)
            {
                // zipCode is kept as a string, so a value such as "01234" keeps its leading zero.
                var arguments = new object[] { zipCode, cancellationToken };
                // Refit returns the response body as the string without deserialising it, and it
                // still faults the task with an ApiException on a non-success status.
                return (Task<string>) requestBuilder.BuildRestResultFuncForMethod("GetCityByZipCode", new Type[] { typeof(System.String), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// History lookup through the interface; a request model selects the transactions
            /// instead of a member id.
            /// </summary>
            Task<List<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetMemberHistoryTransactions(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries: the history request model and the token.
                var arguments = new object[] { data, cancellationToken };
                // The result is a plain list of TransactionHistoryResponseModel with no wrapper
                // around it.
                return (Task<List<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetMemberHistoryTransactions", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// The typed order status call through the infrastructure interface.
            /// </summary>
            Task<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.GetOrderStatus(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The request model is the same type the order API's GetOrderStatus takes.
                var arguments = new object[] { data, cancellationToken };
                // The body is deserialised into one TransactionHistoryResponseModel; a reply that
                // does not fit that model surfaces when the task is awaited.
                return (Task<Infrastructure.Models.Api.SybevanOrderModel.TransactionHistoryResponseModel>) requestBuilder.BuildRestResultFuncForMethod("GetOrderStatus", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Promotions through the interface, selected by a request model.
            /// </summary>
            Task<List<Infrastructure.Models.Api.Responses.PromoResponseModel>> global::Infrastructure.Api.ISybevanInfrastructureApi.GetPromotions(Infrastructure.Models.Api.Requests.GetPromosRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries in interface order.
                var arguments = new object[] { data, cancellationToken };
                // The cast names an unwrapped list of PromoResponseModel.
                return (Task<List<Infrastructure.Models.Api.Responses.PromoResponseModel>>) requestBuilder.BuildRestResultFuncForMethod("GetPromotions", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetPromosRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Keeps the body, member id, isGift order of the public PurchaseGiftCard.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.PurchaseGiftCard(Infrastructure.Models.Api.Requests.GiftCardChargeRequest data, int memberId, bool isGift, System.Threading.CancellationToken cancellationToken)
            {
                // Worked example: (model, 7, true, token) becomes {model, 7, true, token}; the int
                // and the bool are both boxed.
                var arguments = new object[] { data, memberId, isGift, cancellationToken };
                // The type list {GiftCardChargeRequest, Int32, Boolean, CancellationToken} must
                // mirror the array order exactly.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("PurchaseGiftCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.GiftCardChargeRequest), typeof(System.Int32), typeof(System.Boolean), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Keeps the body, card number, member id order of the public AddFundsToGiftCard.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.AddFundsToGiftCard(Infrastructure.Models.Api.Requests.AddFundsRequestModel data, string cardNumber, int memberId, System.Threading.CancellationToken cancellationToken)
            {
                // Worked example: (model, "0012", 7, token) becomes {model, "0012", 7, token}; the
                // card number comes before the member id here.
                var arguments = new object[] { data, cardNumber, memberId, cancellationToken };
                // String precedes Int32 in this list, the reverse of the other card calls.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("AddFundsToGiftCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.AddFundsRequestModel), typeof(System.String), typeof(System.Int32), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Card validation through the interface, taking just a body model and a token.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.ValidateCard(Infrastructure.Models.Api.Requests.ValidateCardRequest data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries: the validation request and the token.
                var arguments = new object[] { data, cancellationToken };
                // The non-generic wrapper is returned, so a success carries no payload.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel>) requestBuilder.BuildRestResultFuncForMethod("ValidateCard", new Type[] { typeof(Infrastructure.Models.Api.Requests.ValidateCardRequest), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Order creation through the interface.
            /// </summary>
            Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<string>> global::Infrastructure.Api.ISybevanInfrastructureApi.CreateOrder(Infrastructure.Models.Api.Requests.CreateOrderRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // A single request model plus the token.
                var arguments = new object[] { data, cancellationToken };
                // The awaited payload is the string inside the wrapper.
                return (Task<Infrastructure.Models.Api.BaseModels.BaseResponseModel<string>>) requestBuilder.BuildRestResultFuncForMethod("CreateOrder", new Type[] { typeof(Infrastructure.Models.Api.Requests.CreateOrderRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Like the public version, this call takes no cancellation token.
            /// </summary>
            Task<Infrastructure.Models.Api.Responses.MobileVersionResponseModel> global::Infrastructure.Api.ISybevanInfrastructureApi.GetVersionData(Infrastructure.Enums.MobileOperationSystem operationSystem)
            {
                // The array holds only the enum value, boxed; how it is written into the request
                // is decided by the interface attributes.
                var arguments = new object[] { operationSystem };
                // With no token parameter, this request cannot be cancelled through a token passed
                // to this method.
                return (Task<Infrastructure.Models.Api.Responses.MobileVersionResponseModel>) requestBuilder.BuildRestResultFuncForMethod("GetVersionData", new Type[] { typeof(Infrastructure.Enums.MobileOperationSystem) } )(Client, arguments);
            }
        }
    }
}
#pragma warning restore
