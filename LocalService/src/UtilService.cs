using Dto;

namespace LocalService
{
    /// <summary>
    /// Stand-in for the product's notice and advertising service, an outside server this project
    /// does not hold. It answers as that server does when it has nothing to show: no notice and
    /// no ad.
    /// </summary>
    public class UtilService
    {
        /// <summary>
        /// The notice for the shell's status line, in the culture given ("cn" or "").
        /// </summary>
        public ServAd checkServerMsg(string culture)
        {
            return new ServAd();
        }

        /// <summary>
        /// The ad the sale screen shows, in the culture given.
        /// </summary>
        public ServAd checkServerAd(string culture)
        {
            return new ServAd();
        }
    }
}
