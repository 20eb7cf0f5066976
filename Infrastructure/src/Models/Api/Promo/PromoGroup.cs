/*
 * Working form of a promotion group: its items plus a quantity range, and a test of whether a
 * product is covered by any item.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Models.UI.Products;

namespace Infrastructure.Models.Api.Promo
{
    public class PromoGroup
    {
        public IList<PromoGroupItem> Items { get; set; } = new List<PromoGroupItem>();

        public int FromQuantity { get; set; }

        public int ToQuantity { get; set; }

        public bool HasProductInItems(ProductViewModel product)
        {
            // One field match is enough: an item covers the product by article id or by any one of
            // the four group ids.
            return Items.Any(x =>
            (x.ArticleId == product.Id) ||
            (x.GroupAId == product.GroupAId) ||
            (x.GroupBId == product.GroupBId) ||
            (x.GroupCId == product.GroupCId) ||
            (x.GroupDId == product.GroupDId));
        }
    }
}
