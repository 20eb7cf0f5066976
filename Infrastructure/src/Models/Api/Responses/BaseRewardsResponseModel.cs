/*
 * Adds the pointBalance field, read as a double, to the generic base response, so a rewards reply
 * carries its payload and balance together.
 */
using Infrastructure.Models.Api.BaseModels;
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    #region Class: BaseRewardsResponseModel

    public class BaseRewardsResponseModel<T> : BaseResponseModel<T>
    {
        #region Propiedades

        [JsonProperty("pointBalance")]
        public double PointBalance { get; set; }
        #endregion
    }

    #endregion
}
