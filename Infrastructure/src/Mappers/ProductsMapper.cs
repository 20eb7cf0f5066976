/*
 * Converts ordering API models into UI view models, and turns basket items back into order request
 * models. Each collection helper at the top projects its input through Select onto one of the
 * single-item mappers further down. Inbound, articles become product, topping and comment view
 * models, and "invalid" time windows given in seconds become DateTime values on today's date.
 * Outbound, MapToArticleRequestModel reads the product's Sizes, CommentGroups and Toppings and
 * builds one request line with price, total, selected comments, toppings, rewards and promotions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Infrastructure.Models.Api.SybevanOrderModel.Products;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Utils.Extensions;

namespace Infrastructure.Mappers
{
    /// <summary>
    /// Stateless extension methods, so callers can chain them directly on API or view model
    /// instances and collections.
    /// </summary>
    public static class ProductsMapper
    {
        #region -- Public helpers --

        /// <summary>
        /// Select is deferred: mapping runs on each enumeration, so enumerating twice builds new
        /// view model instances each time, and a null source throws ArgumentNullException.
        /// </summary>
        public static IEnumerable<ProductGroupViewModel> MapToProductGroupViewModelCollection(
            this IEnumerable<Models.Api.SybevanOrderModel.ProductGroupResponseModel> products)
        {
            return products.Select(product => product.MapToProductGroupViewModel());
        }

        public static IEnumerable<ProductViewModel> MapToProductViewModelCollection(
            this IEnumerable<ArticleModel> products)
        {
            return products.Select(product => product.MapToProductViewModel());
        }

        public static IEnumerable<ProductViewModel> MapToProductViewModelCollection(
            this IEnumerable<InteractionArticleModel> products)
        {
            return products.Select(product => product.MapToProductViewModel());
        }

        public static IEnumerable<ToppingGroupViewModel> MapToArticleToppingGroupViewModelCollection(
            this IEnumerable<ArticleToppingListArticleToppingModel> toppings)
        {
            return toppings.Select(topping => topping.MapToArticleToppingGroupViewModel());
        }

        public static IEnumerable<ToppingGroupViewModel> MapToToppingGroupViewModelCollection(
            this IEnumerable<ToppingGroupModel> toppings)
        {
            return toppings.Select(topping => topping.MapToToppingGroupViewModel());
        }

        public static IEnumerable<ToppingViewModel> MapToToppingViewModelCollection(
            this IEnumerable<ArticleToppingListToppingModel> toppings)
        {
            return toppings.Select(topping => topping.MapToToppingViewModel());
        }

        public static IEnumerable<CommentsGroupViewModel> MapToArticleCommentGroupViewModelCollection(
            this IEnumerable<ArticleCommentListArticleCommentModel> comments)
        {
            return comments.Select(comment => comment.MapToArticleCommentGroupViewModel());
        }

        public static IEnumerable<CommentsGroupViewModel> MapToCommentGroupViewModelCollection(
            this IEnumerable<CommentGroupModel> comments)
        {
            return comments.Select(comment => comment.MapToCommentGroupViewModel());
        }

        public static IEnumerable<CommentsViewModel> MapToCommentViewModelCollection(
            this IEnumerable<ArticleCommentListCommentModel> comments)
        {
            return comments.Select(comment => comment.MapToCommentViewModel());
        }

        public static IEnumerable<ArticleRequestModel> MapToArticleRequestModelCollection(
            this IEnumerable<BagItemViewModel> bagItems)
        {
            return bagItems.Select(item => item.MapToArticleRequestModel());
        }

        public static IEnumerable<CommentRequestModel> MapToCommentRequestModelCollection(
            this IEnumerable<CommentsViewModel> comments)
        {
            return comments.Select(comment => comment.MapToCommentRequestModel());
        }

        public static IEnumerable<ToppingRequestModel> MapToToppingRequestModelCollection(
            this IEnumerable<ToppingViewModel> toppings)
        {
            return toppings.Select(topping => topping.MapToToppingRequestModel());
        }
        #endregion

        #region -- Private methods --

        /// <summary>
        /// Only Id and a display name are kept; the name goes through ReplaceHtmlSymbols first and
        /// ToTitleCase after.
        /// </summary>
        public static ProductGroupViewModel MapToProductGroupViewModel(
            this Models.Api.SybevanOrderModel.ProductGroupResponseModel product)
        {
            return new ProductGroupViewModel()
            {
                Id = product.Id,
                Name = product.DescriptionEn.ReplaceHtmlSymbols().ToTitleCase()
            };
        }

        /// <summary>
        /// An invalid start or end of -1 means no window and maps to null; any other value is
        /// seconds after midnight of DateTime.Today, read when this runs, so 3600 becomes today at
        /// 01:00.
        /// </summary>
        public static ProductViewModel MapToProductViewModel(
            this ArticleModel product)
        {
            return new ProductViewModel()
            {
                Id = product.Id,
                Name = product.DescriptionEn.ReplaceHtmlSymbols(),
                ImageString = product.ImageStr,
                Price = product.Price,
                IsHot = product.IsHot,
                Size = product.Size,
                Vat = product.Vat,
                GroupAId = product.GroupAId,
                GroupBId = product.GroupBId,
                GroupCId = product.GroupCId,
                GroupDId = product.GroupDId,
                InvalidStartTime = product.InvalidStartSeconds != -1
                    ? DateTime.Today.AddSeconds(product.InvalidStartSeconds)
                    : (DateTime?)null,
                InvalidEndTime = product.InvalidEndSeconds != -1
                    ? DateTime.Today.AddSeconds(product.InvalidEndSeconds)
                    : (DateTime?)null
            };
        }

        /// <summary>
        /// Folds a set of article variants into one product. The IsDefault article wins for Id,
        /// image, price, temperature, size, VAT and time window, else the first article is used.
        /// Group IDs always come from the first article. First throws InvalidOperationException
        /// when Articles is empty. Example: [cold small, hot medium default] gives Id, Price and
        /// Size of hot medium, HotId hot medium, ColdId cold small, and GroupAId from cold small.
        /// </summary>
        public static ProductViewModel MapToProductViewModel(
            this InteractionArticleModel product)
        {
            // Null when no article is flagged default, which sends every ?? below to the first
            // article.
            var selectedItem = product.Articles.FirstOrDefault(item => item.IsDefault);
            var firstItem = product.Articles.First();
            // The time window uses the same default-or-first choice as the other per-variant
            // fields, with -1 meaning no limit.
            var timeItem = selectedItem ?? firstItem;
            return new ProductViewModel()
            {
                Id = product.Articles.FirstOrDefault(item => item.IsDefault)?.Id ?? firstItem.Id,
                HotId = product.Articles.FirstOrDefault(item => item.IsHot)?.Id,
                ColdId = product.Articles.FirstOrDefault(item => !item.IsHot)?.Id,
                InvalidStartTime = timeItem.InvalidStartSeconds != -1 ? DateTime.Today.AddSeconds(timeItem.InvalidStartSeconds) : (DateTime?)null,
                InvalidEndTime = timeItem.InvalidEndSeconds != -1 ? DateTime.Today.AddSeconds(timeItem.InvalidEndSeconds) : (DateTime?)null,
                Name = product.Description.ReplaceHtmlSymbols(),
                ImageString = selectedItem?.ImageStr ?? product.Articles.First().ImageStr,
                Price = selectedItem?.Price ?? firstItem.Price,
                IsHot = selectedItem?.IsHot ?? firstItem.IsHot,
                Size = selectedItem?.Size ?? firstItem.Size,
                Vat = selectedItem?.Vat ?? firstItem.Vat,
                GroupAId = firstItem.GroupAId,
                GroupBId = firstItem.GroupBId,
                GroupCId = firstItem.GroupCId,
                GroupDId = firstItem.GroupDId,
                IsTemperatureEnable = CheckTemperatureOptions(product.Articles),
                Articles = new ObservableCollection<ArticleViewModel>(MapToArticlesVieModel(product.Articles)),
                Sizes = new ObservableCollection<CupSizeViewModel>(MapToProductsSizeVieModel(product.Articles))
            };
        }

        /// <summary>
        /// Compares each article's IsHot with the first one's; any difference means both hot and
        /// cold exist. A single article, or all of one temperature, gives false.
        /// </summary>
        private static bool CheckTemperatureOptions(List<ArticleModel> articles)
        {
            var firstItem = articles.First();
            return articles.FirstOrDefault(item => !(item.IsHot == firstItem.IsHot)) != null;
        }

        /// <summary>
        /// One ArticleViewModel per article, in input order; nothing is merged or removed.
        /// </summary>
        private static IEnumerable<ArticleViewModel> MapToArticlesVieModel(List<ArticleModel> articles)
        {
            var articlesGroup = new List<ArticleViewModel>();
            foreach (var item in articles)
            {
                articlesGroup.Add(new ArticleViewModel()
                {
                    Id = item.Id,
                    ProductName = item.DescriptionEn.ReplaceHtmlSymbols(),
                    Size = item.Size,
                    IsHot = item.IsHot,
                    IsDefault = item.IsDefault
                });
            }
            return articlesGroup;
        }

        /// <summary>
        /// Not grouped by size, so two articles with the same size but different temperature give
        /// two entries, each with its own price.
        /// </summary>
        private static IEnumerable<CupSizeViewModel> MapToProductsSizeVieModel(List<ArticleModel> articles)
        {
            var sizesGroup = new List<CupSizeViewModel>();
            foreach (var item in articles)
            {
                sizesGroup.Add(new CupSizeViewModel()
                {
                    ProductName = item.DescriptionEn.ReplaceHtmlSymbols(),
                    Size = item.Size,
                    IsHot = item.IsHot,
                    Price = item.Price
                });
            }
            return sizesGroup;
        }

        /// <summary>
        /// Only the group name and its maximum usage are set; the group's toppings are not filled
        /// in here.
        /// </summary>
        public static ToppingGroupViewModel MapToArticleToppingGroupViewModel(
            this ArticleToppingListArticleToppingModel topping)
        {
            return new ToppingGroupViewModel()
            {
                Name = topping.ToppingGroupDescription.ReplaceHtmlSymbols(),
                MaximumUsage = topping.MaximumUsage
            };
        }

        /// <summary>
        /// Same shape as the article topping group mapping, from a ToppingGroupModel source.
        /// </summary>
        public static ToppingGroupViewModel MapToToppingGroupViewModel(
            this ToppingGroupModel topping)
        {
            return new ToppingGroupViewModel()
            {
                Name = topping.ToppingGroupDescription.ReplaceHtmlSymbols(),
                MaximumUsage =topping.MaximumUsage
            };
        }

        /// <summary>
        /// InvalidFrom and InvalidTo are strings holding seconds after midnight; null or empty
        /// means no limit. "900" becomes today at 00:15, while non-numeric text makes long.Parse
        /// throw FormatException.
        /// </summary>
        public static ToppingViewModel MapToToppingViewModel(
            this ArticleToppingListToppingModel topping)
        {
            return new ToppingViewModel()
            {
                Id = topping.ToppingId,
                Name = topping.ToppingDescription.ReplaceHtmlSymbols(),
                Price = topping.Price,
                MaximumUsage = topping.MaximumUsage,
                Vat = topping.Vat,
                InvalidStartTime = !string.IsNullOrEmpty(topping.InvalidFrom)
                    ? DateTime.Today.AddSeconds(long.Parse(topping.InvalidFrom))
                    : (DateTime?)null,
                InvalidEndTime = !string.IsNullOrEmpty(topping.InvalidTo)
                    ? DateTime.Today.AddSeconds(long.Parse(topping.InvalidTo))
                    : (DateTime?)null
            };
        }

        /// <summary>
        /// The nested comment list is mapped and copied with ToList into the ObservableCollection,
        /// so the group owns a fixed set of comment view models.
        /// </summary>
        public static CommentsGroupViewModel MapToArticleCommentGroupViewModel(
            this ArticleCommentListArticleCommentModel comment)
        {
            return new CommentsGroupViewModel()
            {
                Name = comment.CommentGroupDescription.ReplaceHtmlSymbols(),
                Comments = new ObservableCollection<CommentsViewModel>(comment.CommentList.MapToCommentViewModelCollection().ToList())
            };
        }

        /// <summary>
        /// Unlike the article comment group mapping, this sets Id and copies the name as is,
        /// without ReplaceHtmlSymbols.
        /// </summary>
        public static CommentsGroupViewModel MapToCommentGroupViewModel(
            this CommentGroupModel comment)
        {
            return new CommentsGroupViewModel()
            {
                Id = comment.CommentGroupId,
                Name = comment.CommentGroupDescription,
                Comments = new ObservableCollection<CommentsViewModel>(comment.Comments.MapToCommentViewModelCollection().ToList())
            };
        }

        /// <summary>
        /// Copies the comment id and description unchanged.
        /// </summary>
        public static CommentsViewModel MapToCommentViewModel(
            this ArticleCommentListCommentModel comment)
        {
            return new CommentsViewModel()
            {
                Id = comment.CommentId,
                Name = comment.CommentDescription
            };
        }

        /// <summary>
        /// Builds one order line from a basket item, using the unit price of the size and
        /// temperature chosen on the product.
        /// </summary>
        public static ArticleRequestModel MapToArticleRequestModel(
            this BagItemViewModel bagItem)
        {
            // Takes the Sizes entry matching both the product's current Size and IsHot. When Sizes
            // is null or nothing matches, the product's own Price is used. Example: Sizes holds
            // (Large, hot, 4.50) and the product is Large and hot, so the price is 4.50.
            var selectedSizePrice = bagItem.Product.Sizes
                ?.FirstOrDefault(item => item.Size == bagItem.Product.Size &&
                                         item.IsHot == bagItem.Product.IsHot)
                ?.Price ?? bagItem.Product.Price;

            // Both lists start empty, so the request always carries non-null Rewards and
            // Promotions, even when nothing applies.
            var applyRewards = new List<ImportOrderRewardDto>();
            var promotions = new List<ImportOrderRewardDto>();

            if (bagItem.IsRewardApplied)
            {
                // Each reward becomes one DTO whose amount depends on which discount field is set,
                // checked in order: percent, then dollar.
                applyRewards = bagItem.Reward.Select(reward =>
                {
                    // Calculate reward actual amount based on the discount type
                    if (reward.PercentDiscount != default)
                    {
                        // The percent is taken of the size-specific unit price, for one unit: 4.50
                        // / 100 * 10 gives 0.45.
                        var percentAmount = (selectedSizePrice / 100) * reward.PercentDiscount;
                        return CardMapper.MapToImportOrderRewardDto(reward, percentAmount);
                    }

                    // A fixed dollar discount is passed through as is.
                    if (reward.DollarDiscount != decimal.Zero)
                        return CardMapper.MapToImportOrderRewardDto(reward, reward.DollarDiscount);

                    // When neither discount is set, the amount is the product's Price, not the
                    // size-specific price.
                    return CardMapper.MapToImportOrderRewardDto(reward, bagItem.Product.Price);
                }).ToList();
            }
            // Adds MaxPromosCount identical entries for the available promo; a count of zero or
            // less adds none.
            if (bagItem.Product.IsPromoActivated)
            {
                for (int i = 0; i < bagItem.Product.MaxPromosCount; i++)
                {
                    promotions.Add(new ImportOrderRewardDto()
                    {
                        KeyId = $"PROMOTION-{bagItem.Product.AvailablePromo.Id}",
                        IsReward = DiscountType.Reward,
                        DiscountType = bagItem.Product.AvailablePromo.DiscountType switch
                        {
                            Enums.PromoDiscountTypeEnum.Value => RewardDiscountType.Amount,
                            Enums.PromoDiscountTypeEnum.Percentage => RewardDiscountType.Percent,
                            _ => RewardDiscountType.Percent
                        },
                        DiscountAmount = bagItem.Product.AvailablePromo.DiscountValue,
                        IsWholeTransaction = 0,
                    });
                }
            }

            // Price and Total are formatted with the invariant culture, so the decimal separator
            // is always a period.
            return new ArticleRequestModel()
            {
                ArticleId = bagItem.Product.Id,
                Qty = bagItem.Quantity,
                Price = selectedSizePrice.ToString(CultureInfo.InvariantCulture),
                VatPercent = (double) bagItem.Product.Vat,
                Instruction = string.Empty,
                Description = bagItem.Product.Name,
                Size = bagItem.Product.Size,
                Total = (selectedSizePrice * bagItem.Quantity).ToString(CultureInfo.InvariantCulture),
                Comments = SetComments(bagItem.Product),
                Toppings = SetToppings(bagItem.Product),
                Rewards = applyRewards,
                Promotions = promotions
            };
        }

        /// <summary>
        /// Flattens all comment groups and keeps only comments with IsSelected set; a null
        /// CommentGroups gives an empty list.
        /// </summary>
        private static List<CommentRequestModel> SetComments(ProductViewModel product)
        {
            var comments = new List<CommentRequestModel>();
            if (product.CommentGroups != null)
            {
                foreach (var item in product.CommentGroups)
                {
                    foreach (var comment in item.Comments)
                    {
                        if (comment.IsSelected)
                        {
                            comments.Add(comment.MapToCommentRequestModel());
                        }
                    }
                }
            }

            return comments;
        }
        /// <summary>
        /// Flattens all topping groups and keeps only toppings with a Quantity above zero; a null
        /// Toppings gives an empty list.
        /// </summary>
        private static List<ToppingRequestModel> SetToppings(ProductViewModel product)
        {
            var toppings = new List<ToppingRequestModel>();
            if (product.Toppings != null)
            {
                foreach (var item in product.Toppings)
                {
                    foreach (var topping in item.Toppings)
                    {
                        if (topping.Quantity > 0)
                        {
                            toppings.Add(topping.MapToToppingRequestModel());
                        }
                    }
                }
            }
            return toppings;
        }

        /// <summary>
        /// Only the id and display name go into the request.
        /// </summary>
        public static CommentRequestModel MapToCommentRequestModel(
            this CommentsViewModel comment)
        {
            return new CommentRequestModel()
            {
                CommentId = comment.Id,
                Description = comment.Name
            };
        }

        /// <summary>
        /// Price and VAT are written as invariant-culture strings, so the separator is always a
        /// period.
        /// </summary>
        public static ToppingRequestModel MapToToppingRequestModel(
            this ToppingViewModel topping)
        {
            return new ToppingRequestModel()
            {
                ArticleId = topping.Id,
                Description = topping.Name,
                Qty = topping.Quantity,
                Price = topping.Price.ToString(CultureInfo.InvariantCulture),
                VatPercent = topping.Vat.ToString(CultureInfo.InvariantCulture)
            };
        }
        #endregion
    }
}
