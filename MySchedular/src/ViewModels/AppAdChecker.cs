/*
 * Asks UtilService for the server ad matching the culture name given at construction and stores it
 * on MainThread, which must be set before check runs.
 */
namespace MySchedular.ViewModels
{
    public class AppAdChecker
    {
        LocalService.UtilService util = new LocalService.UtilService();
        public AppDoSaleTabViewModel MainThread { set; get; }
        string _cultureName = "";
        public AppAdChecker(string cultureName)
        {
            _cultureName = cultureName;
        }

        public void check()
        {
            MainThread.MyAd = util.checkServerAd(_cultureName);
        }
    }

}
