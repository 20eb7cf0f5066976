/*
 * Holds a single ShowMemberQrFirst flag passed as a navigation parameter, which is false unless
 * set.
 */
namespace Infrastructure.Models.NavigationParams
{
    public class ScanPageParameter
    {
        #region Properties

        public bool ShowMemberQrFirst { get; set; }

        #endregion
    }
}
