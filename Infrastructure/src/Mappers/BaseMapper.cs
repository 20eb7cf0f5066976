/*
 * Extension methods that turn API response models into UI view models and request DTOs: catalog
 * and member gift cards, address predictions, transaction rows, a full order detail, a profile
 * update request, member offers and an applied reward. The classes share no state and need no call
 * order. The only things a mapper adds beyond its input are fresh Guids, culture-dependent parsing
 * and formatting, and fixed fill-in values. Each collection mapper calls the single-item mapper
 * for every element.
 */
using Infrastructure.Models.Api.Crm;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Models.UI.Rewards;
using GooglePlacesApi.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Models.UI.Products;
using System.Collections.ObjectModel;
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Enums;

namespace Infrastructure.Mappers
{
    public static class CardMapper
    {
        /// <summary>
        /// Returns a deferred sequence, so every enumeration maps again and gives each card a new
        /// Guid Id; materialize it once before relying on Ids.
        /// </summary>
        public static IEnumerable<GiftCardViewModel> MapToGiftCardModelCollection(this IEnumerable<GiftCardCatalogResponseModel> cards) =>
            cards.Select(card => MapToCardViewModel(card));

        /// <summary>
        /// ValueType must be non-null because Equals is called on it, and only the exact,
        /// case-sensitive text FIXED_VALUE sets IsFixedValue. FaceValueString uses N2 under the
        /// current culture, e.g. 1234.5 gives "$1,234.50" in en-US.
        /// </summary>
        public static GiftCardViewModel MapToCardViewModel(this GiftCardCatalogResponseModel card)
        {
            return new GiftCardViewModel
            {
                Id = Guid.NewGuid().ToString(),
                ImageSource = card.ImageUrl.ToString(),
                ImageCatalogId = card.Id,
                IsFixedValue = card.ValueType.Equals("FIXED_VALUE"),
                FaceValue = (decimal)card.FaceValue,
                FaceValueString = $"${card.FaceValue:N2}",
                RetailCost = (decimal)card.RetailCost,
                MinValue = card.MinValue,
                MaxValue = card.MaxValue
            };
        }

        /// <summary>
        /// Unlike the catalog overload this materializes a List, so the Guid Ids stay fixed after
        /// mapping.
        /// </summary>
        public static List<GiftCardViewModel> MapToGiftCardModelCollection(this IEnumerable<GiftCardResponseModel> cards) =>
            cards.Select(card => MapToCardViewModel(card)).ToList();

        /// <summary>
        /// The shown value is Balance less BalanceOnHold, e.g. 50 and 12.5 give FaceValue 37.5 and
        /// FaceValueString "$37.50"; Type is always GiftCard.
        /// </summary>
        public static GiftCardViewModel MapToCardViewModel(this GiftCardResponseModel card)
        {
            return new GiftCardViewModel
            {
                Id = Guid.NewGuid().ToString(),
                FaceValue = card.Balance - card.BalanceOnHold,
                FaceValueString = $"${(card.Balance - card.BalanceOnHold):N2}",
                Pin = card.Pin,
                Number = card.CardNumber,
                Type = CardTypeEnum.GiftCard,
                ImageSource = card.ImageUrl
            };
        }

        /// <summary>
        /// Builds the order-import entry for an applied reward with the discount amount the caller
        /// passes; a null reward yields default instead of throwing.
        /// </summary>
        public static ImportOrderRewardDto MapToImportOrderRewardDto(this RewardViewModel reward, decimal discountAmount)
        {
            if (reward == null)
            {
                return default;
            }

            var importOrderRewardDto = new ImportOrderRewardDto()
            {
                KeyId = reward.Key,
                DiscountAmount = discountAmount,
                IsReward = reward.IsReward
            };

            // Coupons get 1 and rewards 0; a DiscountType matching neither check keeps the DTO's
            // initial IsWholeTransaction.
            if (reward.IsReward == DiscountType.Coupon)
            {
                importOrderRewardDto.IsWholeTransaction = 1;
            }

            if (reward.IsReward == DiscountType.Reward)
            {
                importOrderRewardDto.IsWholeTransaction = 0;
            }

            return importOrderRewardDto;
        }
    }

    public static class GoogleMapsMapper
    {
        public static AddressViewModel MapToAddressViewModel(this Prediction prediction) =>
            new AddressViewModel
            {
                PlaceId = prediction.PlaceId,
                FullAddress = prediction.Description,
            };

        /// <summary>
        /// Materialized into a List, so each prediction is mapped once, with PlaceId and
        /// Description copied unchanged.
        /// </summary>
        public static IEnumerable<AddressViewModel> MapToAddressViewModelCollection(this IEnumerable<Prediction> predictions) =>
            predictions.Select(prediction => MapToAddressViewModel(prediction)).ToList();
    }

    public static class HistoryMapper
    {
        /// <summary>
        /// Deferred, so each enumeration parses the dates again.
        /// </summary>
        public static IEnumerable<TransactionViewModel> MapToTransactionHistoryItemViewModelCollection(this IEnumerable<TransactionResponseModel> transactions) =>
            transactions.Select(transaction => MapToTransactionHistoryItemViewModel(transaction));

        /// <summary>
        /// DateTime.Parse follows the current culture and throws FormatException on unreadable
        /// text; Description is always empty.
        /// </summary>
        public static TransactionViewModel MapToTransactionHistoryItemViewModel(this TransactionResponseModel transaction)
        {
            return new TransactionViewModel()
            {
                Id = transaction.TransactionId,
                Date = DateTime.Parse(transaction.TransactionDateTimeLong),
                Title = transaction.LocationName,
                Description = string.Empty,
                TotalPrice = (decimal)transaction.SalesTotal
            };
        }

        /// <summary>
        /// Articles and PickupTime are used without null checks, so either being null throws;
        /// Payments, Comments, Toppings and Discounts may be null.
        /// </summary>
        public static OrderViewModel MapToOrderViewModel(this TransactionHistoryResponseModel transactionHistoryResponseModel)
        {
            // A null Payments list gives a null payment here.
            var payment = transactionHistoryResponseModel.Payments?.FirstOrDefault();

            // Each article becomes a product whose comments form comment groups and whose toppings
            // all go into one group inside ColdToppings; null lists become empty collections, not
            // null.
            var orderViewModel = new OrderViewModel
            {
                Status = transactionHistoryResponseModel.Status,
                CreatedDate = DateTime.Parse(transactionHistoryResponseModel.Created),
                PickupTime = transactionHistoryResponseModel.PickupTime.ToUpper(),
                Products = transactionHistoryResponseModel.Articles
                .Select(x => new ProductViewModel
                {
                    Name = x.Description,
                    Price = x.Price,
                    Quantity = x.Quantity,
                    CommentGroups = x.Comments is null
                                    ? new ObservableCollection<CommentsGroupViewModel>()
                                    : new ObservableCollection<CommentsGroupViewModel>(x.Comments.Select(item => new CommentsGroupViewModel
                                    {
                                        Id = item.Id,
                                        Name = item.Description
                                    })),
                    ColdToppings = new ObservableCollection<ToppingGroupViewModel>
                    {
                        new ToppingGroupViewModel
                        {
                            Toppings = x.Toppings is null
                                       ? new ObservableCollection<ToppingViewModel>()
                                       : new ObservableCollection<ToppingViewModel>(x.Toppings.Select(topping => new ToppingViewModel
                                        {
                                            Quantity = topping.Quantity,
                                            Price = topping.Price,
                                            Name = topping.Description
                                        }))
                        }
                    }
                }).ToList()
            };

            var giftCardSum = 0m;
            // Only payments whose CardType is exactly "gift card" are listed, each masked to its
            // last four characters, e.g. "6006491234567890" becomes "*7890"; a number shorter than
            // four characters makes Substring throw. With null Payments, GiftCards keeps the
            // model's default.
            if (transactionHistoryResponseModel.Payments is not null)
            {
                orderViewModel.GiftCards = transactionHistoryResponseModel.Payments
                .Where(payment => payment.CardType == "gift card")
                .Select(payment =>
                {
                    giftCardSum += (decimal)payment.Amount;
                    return new GiftCardShortDto
                    {
                        CardNumber = "*" + payment.CardNumber.Substring(payment.CardNumber.Length - 4),
                        FaceValue = (decimal)payment.Amount,
                    };
                })
                .ToList();
            }

            // Adds up every discount over all articles and negates it, e.g. discounts 1.50 and
            // 0.50 on one article and none on another give -2.00; a null Discounts list counts as
            // 0.
            orderViewModel.ProductsDiscount = -1 * transactionHistoryResponseModel.Articles
                .Sum(article => article.Discounts?.Sum(discount => (decimal)discount.Amount) ?? 0m);

            // SelectedComments starts empty and then holds the group names joined by comma and
            // space, e.g. "Extra sauce, No onions".
            foreach (var product in orderViewModel.Products)
            {
                product.SelectedComments = string.Empty;

                if (product.CommentGroups != null && product.CommentGroups.Count > 0)
                {
                    product.SelectedComments = string.Join(", ", product.CommentGroups.Select(item => item.Name));
                }
            }

            orderViewModel.Store = new StoreViewModel
            {
                Id = transactionHistoryResponseModel.ShopCode,
                Name = transactionHistoryResponseModel.ShopDescription
            };

            // The first payment of any card type supplies the number shown as payment method; with
            // no payments every card field is "-".
            orderViewModel.PaymentMethod = new CreditCardViewModel(payment?.CardNumber ?? "-", expireDate: "-", cvv: "-", zipCode: "-");

            orderViewModel.Total = transactionHistoryResponseModel.Total / 100;
            orderViewModel.Tax = transactionHistoryResponseModel.Tax;
            orderViewModel.Tip = transactionHistoryResponseModel.Tip;

            // A char plus a string gives a string, e.g. "#1042"; a null or empty TransactionNumber
            // gives an empty Id.
            orderViewModel.Id = !string.IsNullOrEmpty(transactionHistoryResponseModel.TransactionNumber)
                ? '#' + transactionHistoryResponseModel.TransactionNumber
                : string.Empty;

            return orderViewModel;
        }
    }

    public static class MemberMappers
    {
        /// <summary>
        /// PhoneCell lands in Phone, which serializes back as phoneCell, and any null field is
        /// dropped from the JSON by the request's NullValueHandling.Ignore.
        /// </summary>
        public static UpdateProfileRequestModel ToUpdateProfileRequestModel(this GetMemberResponseModel memberResponseModel) =>
            new UpdateProfileRequestModel
            {
                FirstName = memberResponseModel.FirstName,
                LastName = memberResponseModel.LastName,
                Email = memberResponseModel.Email,
                Phone = memberResponseModel.PhoneCell,
                Birthday = memberResponseModel.Birthday,
                ZipCode = memberResponseModel.ZipCode,
                City = memberResponseModel.City,
                IsSubscribeEmail = memberResponseModel.IsSubscribeEmail,
                IsSubscribeSms = memberResponseModel.IsSubscribeSms
            };
    }

    public static class OfferMapper
    {
        public static IEnumerable<OfferModel> MapToOfferModelCollection(this IEnumerable<MemberOfferResponseModel> offers) =>
            offers.Select(offer => MapToOfferModel(offer));

        /// <summary>
        /// A null or empty ExpDate maps to DateTime.MaxValue, which compares later than any parsed
        /// date; other text goes through culture-dependent DateTime.Parse and throws if unreadable.
        /// </summary>
        public static OfferModel MapToOfferModel(this MemberOfferResponseModel offer)
        {
            return new OfferModel
            {
                Id = offer.PromoTypeId,
                Key = offer.Key,
                Title = offer.PromoName,
                Description = offer.OfferValue,
                ImageUrl = offer.ImageUrl,
                ExpirationDate = string.IsNullOrEmpty(offer.ExpDate) ? DateTime.MaxValue : DateTime.Parse(offer.ExpDate)
            };
        }
    }
}
