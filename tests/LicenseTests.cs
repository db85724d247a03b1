using Common;
using Common.Util;
using Xunit;

namespace Suite.Tests
{
    public class LicenseTests
    {
        /// <summary>
        /// A key the licence library does not accept leaves the product unlicensed, so the server
        /// keeps its trial limits.
        /// </summary>
        [Fact]
        public void UnacceptedKeyLeavesTheProductUnlicensed()
        {
            var manager = LicenseManager.Instance;
            manager.LicenseStr = null;
            Assert.Equal(LicenseStatus.NotInstall, manager.GetLicenseStatus(MyProduct.Server));

            manager.LicenseStr = "AAAAA-BBBBB-CCCCC-DDDDD,EEEEE-FFFFF-GGGGG-HHHHH";
            Assert.Equal(LicenseStatus.NotInstall, manager.GetLicenseStatus(MyProduct.TEST_CONNECT_SERVER));
            Assert.Equal("", manager.GetLiceneKey(MyProduct.Server));
            Assert.Null(manager.GetLicenseFeatures(MyProduct.TEST_CONNECT_SERVER));
            Assert.Empty(manager.Products);
        }
    }
}
