/*
 * Declares the JSON Refit client for member accounts, OTP login, rewards, gift cards, messages,
 * order history, promotions, payments, order creation and app version checks. Refit builds each
 * HTTP call from the verb and path attributes: simple parameters not named in the path become
 * query values, and [Body] arguments are serialized as the request content. Most calls return a
 * BaseResponseModel or BaseRewardsResponseModel wrapper. The SybevanOrder calls and GetVersionData
 * return bare models, and GetCityByZipCode returns the raw body text. For typed results Refit
 * throws ApiException on a non-success status, and every call except GetVersionData accepts a
 * CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.Api.SybevanOrderModel;
using Refit;

namespace Infrastructure.Api
{
    /// <summary>
    /// The interface-level header goes out on every call below, including GET requests that carry
    /// no body.
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface ISybevanInfrastructureApi
    {
        /// <summary>
        /// Returns an int payload, the same type as the memberId that the member endpoints below
        /// take.
        /// </summary>
        [Post("/api/PreferredPatron/AuthenticateMember")]
        Task<BaseResponseModel<int>> AuthenticateMember(string memberAuth, CancellationToken cancellationToken = default);

        /// <summary>
        /// The path targets CreateMemberV2, and the reply carries the same member model that
        /// GetMember returns.
        /// </summary>
        [Post("/api/PreferredPatron/CreateMemberV2")]
        Task<BaseResponseModel<GetMemberResponseModel>> CreateNewMember([Body(BodySerializationMethod.Serialized)]CreateNewMemberRequestModel data, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the non-generic BaseResponseModel, so no typed payload comes back.
        /// </summary>
        [Post("/api/PreferredPatron/SendMemberOtp")]
        Task<BaseResponseModel> SendMemberOtp([Body(BodySerializationMethod.Serialized)]SendMemberOtpRequestModel data, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike AuthenticateMember, this call also sends a serialized body, and it returns the
        /// same int payload type.
        /// </summary>
        [Post("/api/PreferredPatron/AuthenticateMemberOtp")]
        Task<BaseResponseModel<int>> AuthenticateMemberOtp(string memberAuth,[Body(BodySerializationMethod.Serialized)]AuthenticateMemberOtpRequestModel data, CancellationToken cancellationToken = default);

        /// <summary>
        /// memberId is not in the path, so AliasAs makes Refit append it as a query value: 42
        /// becomes ?memberId=42. Only this call uses the BaseRewardsResponseModel wrapper.
        /// </summary>
        [Get("/api/PreferredPatron/GetMemberRewards")]
        Task<BaseRewardsResponseModel<List<RewardsTierResponseModel>>> GetMemberRewards([AliasAs("memberId")]int memberId, CancellationToken cancellationToken = default);

        [Get("/api/PreferredPatron/GetRewardsHistory")]
        Task<BaseResponseModel<List<RewardRedemptionHistoryResponseModel>>> GetRewardsHistory([AliasAs("memberId")]int memberId, CancellationToken cancellationToken = default);
      
        /// <summary>
        /// This is the only PreferredPatron read here that takes no member id.
        /// </summary>
        [Get("/api/PreferredPatron/GetGiftCardsCatalog")]
        Task<BaseResponseModel<List<GiftCardCatalogResponseModel>>> GetGiftCardsCatalog(CancellationToken cancellationToken = default);

        [Get("/api/PreferredPatron/GetMemberTransactions")]
        Task<BaseResponseModel<List<TransactionResponseModel>>> GetMemberTransactions([AliasAs("memberId")]int memberId, CancellationToken cancellationToken = default);

        [Get("/api/PreferredPatron/GetMemberOffers")]
        Task<BaseResponseModel<List<MemberOfferResponseModel>>> GetMemberOffers([AliasAs("memberId")]int memberId, CancellationToken cancellationToken = default);

        [Get("/api/PreferredPatron/GetMember")]
        Task<BaseResponseModel<GetMemberResponseModel>> GetMember([AliasAs("memberId")]int memberId, CancellationToken cancellationToken = default);

        [Put("/api/PreferredPatron/UpdateMember")]
        Task<BaseResponseModel<GetMemberResponseModel>> UpdateMember([AliasAs("memberId")]int memberId, UpdateProfileRequestModel data, CancellationToken cancellationToken = default);

        [Put("/api/PreferredPatron/ChangePassword")]
        Task<BaseResponseModel<GetMemberResponseModel>> ChangePassword([AliasAs("memberId")]int memberId,
                                                                       ChangePasswordRequestModel data,
                                                                       CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletion goes through PUT with a JSON body, not through the DELETE verb.
        /// </summary>
        [Put("/api/PreferredPatron/DeleteMember")]
        Task<BaseResponseModel<GetMemberResponseModel>> DeleteMember([AliasAs("memberId")]int memberId,
                                                                       [Body(BodySerializationMethod.Serialized)]DeleteAccountRequestModel data,
                                                                       CancellationToken cancellationToken = default);
        #region Gift cards

        /// <summary>
        /// memberId and cardNumber both become query values beside the JSON body. For example,
        /// memberId 7 and cardNumber X give memberId=7 and cardNumber=X in the query.
        /// </summary>
        [Put("/api/PreferredPatron/AssociateGiftCardToMember")]
        Task<BaseResponseModel> AssociateGiftCardToMember([AliasAs("memberId")]int memberId,
                                                          [AliasAs("cardNumber")]string cardNumber,
                                                          [Body(BodySerializationMethod.Serialized)]AssociateGiftCardToMemberRequestModel data,
                                                          CancellationToken cancellationToken = default);

        [Put("/api/PreferredPatron/SendGiftCardToMember")]
        Task<BaseResponseModel> SendGiftCardToMember([AliasAs("memberId")]int memberId,
                                                    [AliasAs("cardNumber")]string cardNumber,
                                                    [Body(BodySerializationMethod.Serialized)]SendGiftCardToMemberRequestModel data,
                                                    CancellationToken cancellationToken = default);
      
        [Put("/api/PreferredPatron/RemoveMemberGiftCard")]
        Task<BaseResponseModel> RemoveMemberGiftCard([AliasAs("memberId")]int memberId,
                                             [AliasAs("cardNumber")]string cardNumber,
                                             [Body(BodySerializationMethod.Serialized)]RemoveMemberGiftCardRequestModel data,
                                             CancellationToken cancellationToken = default);
      
      [Get("/api/PreferredPatron/GetMembersCards")]
        Task<BaseResponseModel<List<GiftCardResponseModel>>> GetMembersCards([AliasAs("memberId")]int memberId, CancellationToken cancellationToken = default);

        #endregion

        #region Messages api

        [Get("/api/PreferredPatron/GetMemberMessages")]
        Task<BaseResponseModel<List<MessageResponseModel>>> GetMemberMessages([AliasAs("memberId")]int memberId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Details come back as MsgResponseModel, a different type from the MessageResponseModel
        /// items of the list call above. messageId is a string query value.
        /// </summary>
        [Get("/api/PreferredPatron/GetMemberMessageDetails")]
        Task<BaseResponseModel<MsgResponseModel>> GetMemberMessageDetails([AliasAs("memberId")]int memberId,
                                                                          [AliasAs("messageId")]string messageId,
                                                                          CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends memberId and messageId in the query and the update as JSON, and the reply has no
        /// typed payload.
        /// </summary>
        [Put("/api/PreferredPatron/UpdateMemberMessage")]
        Task<BaseResponseModel> UpdateMemberMessage([AliasAs("memberId")]int memberId,
                                                    [AliasAs("messageId")]string messageId,
                                                    [Body(BodySerializationMethod.Serialized)]UpdateMemberMessageRequestModel data,
                                                    CancellationToken cancellationToken = default);
        #endregion
        
        /// <summary>
        /// The template puts zipCode in the query and Refit escapes it. Because the return type is
        /// string, the response body comes back without JSON deserialization.
        /// </summary>
        [Get("/api/Places/GetCityByZipCode?zipCode={zipCode}")]
        Task<string> GetCityByZipCode(string zipCode, CancellationToken cancellationToken = default);

        /// <summary>
        /// Posts to the JSON API; ISybevanOrderApi has a form-encoded call with the same name.
        /// </summary>
        [Post("/api/SybevanOrder/GetMemberHistoryTrans")]
        Task<List<TransactionHistoryResponseModel>> GetMemberHistoryTransactions(GetTransactionHistoryModel data,
                                             CancellationToken cancellationToken = default);

        /// <summary>
        /// Uses the same request model as the form-encoded ISybevanOrderApi.GetOrderStatus, but
        /// posts JSON and returns a deserialized TransactionHistoryResponseModel instead of a raw
        /// response.
        /// </summary>
        [Post("/api/SybevanOrder/getTransStatus")]
        Task<TransactionHistoryResponseModel> GetOrderStatus(GetOrderStatusRequestModel data,
                                               CancellationToken cancellationToken = default);

        /// <summary>
        /// Like the two SybevanOrder calls above, the promotion list comes back bare, without a
        /// BaseResponseModel wrapper.
        /// </summary>
        [Post("/api/SybevanOrder/getPromotions")]
        Task<List<PromoResponseModel>> GetPromotions(GetPromosRequestModel data, CancellationToken cancellationToken = default);

        /// <summary>
        /// memberId and isGift fill the query template, while GiftCardChargeRequest travels as the
        /// JSON body.
        /// </summary>
        [Post("/api/payment/buyGiftCard?memberId={memberId}&isGift={isGift}")]
        Task<BaseResponseModel> PurchaseGiftCard([Body] GiftCardChargeRequest data, int memberId, bool isGift,CancellationToken cancellationToken = default);

        /// <summary>
        /// cardNumber and memberId go into the query string, and AddFundsRequestModel is the body.
        /// </summary>
        [Post("/api/payment/addFunds?cardNumber={cardNumber}&memberId={memberId}")]
        Task<BaseResponseModel> AddFundsToGiftCard([Body] AddFundsRequestModel data, string cardNumber, int memberId, CancellationToken cancellationToken = default);
      
        [Post("/api/payment/ValidateCard")]
        Task<BaseResponseModel> ValidateCard([Body] ValidateCardRequest data, CancellationToken cancellationToken = default);

        /// <summary>
        /// Posts the order model to createOrderEncrypted and gets a string payload inside the
        /// wrapper.
        /// </summary>
        [Post("/api/order/createOrderEncrypted")]
        Task<BaseResponseModel<string>> CreateOrder([Body] CreateOrderRequestModel data, CancellationToken cancellationToken = default);

        /// <summary>
        /// Refit writes the enum into the path by name, so Android yields
        /// /GetCurrentVersion/Android. This call takes no CancellationToken.
        /// </summary>
        [Get("/api/MobileVersion/GetCurrentVersion/{operationSystem}")]
        Task<MobileVersionResponseModel> GetVersionData(Enums.MobileOperationSystem operationSystem);
    }
}
