/*
 * Pairs a gid, read as a long, with its list of comment groups from the comment_group_list key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    #region Class: DataCommentModel

    public class DataCommentModel
    {
        #region Propiedades

        [JsonProperty("comment_group_list")]
        public List<CommentGroupModel> CommentGroups { get; set; }

        [JsonProperty("gid")]
        public long Gid { get; set; }
        #endregion
    }

    #endregion
}
