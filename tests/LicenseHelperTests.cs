using Microsoft.Win32;
using Xunit;

namespace EfdReader.Tests
{
    public class LicenseHelperTests
    {
        [Fact]
        public void GenerateLicenseKeyDependsOnTheSeedOnly()
        {
            // The key depends only on the seed: eight groups of eight uppercase hex digits joined
            // by '-'.
            string key = LicenseHelper.GenerateLicenseKey("customer-1");

            Assert.Matches("^[0-9A-F]{8}(-[0-9A-F]{8}){7}$", key);
            Assert.Equal(key, LicenseHelper.GenerateLicenseKey("customer-1"));
            Assert.NotEqual(key, LicenseHelper.GenerateLicenseKey("customer-2"));
        }

        [Fact]
        public void StoreKeyInRegistryWritesKey3()
        {
            // The value KEY3 is written under HKEY_CURRENT_USER\EfdReader and read back here.
            Assert.True(LicenseHelper.StoreKeyInRegistry("0123ABCD-TEST"));

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("EfdReader"))
            {
                Assert.Equal("0123ABCD-TEST", key.GetValue("KEY3"));
            }
        }
    }
}
