/*
 * One entry of a promotion group, naming an article or up to four group ids, with quantity and
 * exclusion data and a group-id match test.
 */
namespace Infrastructure.Models.Api.Promo
{
    public class PromoGroupItem
    {
        public int? ArticleId { get; set; }

        public bool Excluded  { get; set; }

        public int? GroupAId { get; set; }

        public int? GroupBId { get; set; }

        public int? GroupCId { get; set; }

        public int? GroupDId { get; set; }

        public int Quantity { get; set; }
        
        public int TestsA { get; set; }

        public bool HasMatchGroupLetterId(int aId, int bId, int cId, int dId)
        {
            // A null id never equals an int, so empty slots don't match; e.g. GroupBId 7 with
            // arguments (1, 7, 3, 4) returns true through the B slot.
            return this.GroupAId == aId ||
                this.GroupBId == bId ||
                this.GroupCId == cId ||
                this.GroupDId == dId;
        }
    }
}
