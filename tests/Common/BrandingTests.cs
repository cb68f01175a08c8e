/*
 * Checks how BrandingManager picks a branding add-in from a folder or falls back to
 * DefaultBranding, and how DefaultBranding's product-dependent and custom properties behave.
 * BrandingManager keeps the loaded branding as shared state, so each test clears it before and
 * after it runs.
 */
using System;
using BrireVel.Common.Branding;
using Xunit;

namespace BrireVel.Tests.Common
{
    public class BrandingTests : IDisposable
    {
        public BrandingTests()
        {
            TestSupport.ResetBranding();
        }

        public void Dispose()
        {
            TestSupport.ResetBranding();
        }

        /// <summary>
        /// Lets DefaultBranding's product-dependent properties be read for any product name; the
        /// base setter of OriginalProduct throws, as the fallback test shows.
        /// </summary>
        private class ProductBranding : DefaultBranding
        {
            private string _product;
            public ProductBranding(string product) { _product = product; }
            public override string OriginalProduct { get { return _product; } set { _product = value; } }
        }

        [Fact]
        public void LoadBranding_UsesTheAddInOfTheFolderAndHandsItTheProductName()
        {
            string folder = TestSupport.BuildBrandingAddIn("Clinic");

            // The add-in gets the product name passed here as its ProductName and gives a
            // different short name for it.
            IBranding branding = BrandingManager.LoadBranding(folder, "Patient Manager Lite");

            Assert.Equal("BrireVel.Branding.Branding", branding.GetType().FullName);
            Assert.Equal("Patient Manager Lite", branding.ProductName);
            Assert.Equal("Patient Manager", branding.ProductShortName);
            // Once loaded, the branding is returned again by GetBranding even for another folder
            // and product name, which is why every test resets it.
            Assert.Same(branding, BrandingManager.GetBranding(TestSupport.NewFolder(), "other"));
        }

        [Fact]
        public void LoadBranding_FallsBackToDefaultBrandingWithoutAnAddIn()
        {
            IBranding branding = BrandingManager.LoadBranding(TestSupport.NewFolder(), "VORG");

            Assert.IsType<DefaultBranding>(branding);
            Assert.Throws<NotImplementedException>(() => branding.OriginalProduct = "VORG");
        }

        [Fact]
        public void DefaultBranding_SwitchesOnTheProduct()
        {
            Assert.Equal("VORG", new ProductBranding("VORG").ProductShortName);
            // An unknown product gives an empty short name, while for the news URL some products
            // throw instead of returning an empty string.
            Assert.Equal(string.Empty, new ProductBranding("Valvovo CRM").ProductShortName);

            Assert.Equal("http://vendor.example/news/pme/news.zip", new ProductBranding("Patient Manager Express").ProductNewsUrl);
            Assert.Throws<NotImplementedException>(() => new ProductBranding("Hospital Manager").ProductNewsUrl);

            Assert.Contains("300551350", new ProductBranding("Patient Manager Lite").ProductOrderLink);
            Assert.Equal(string.Empty, new ProductBranding("Patient Manager Starter").ProductOrderLink);
            Assert.Equal("http://www.vendor.example/en/products/pm/buy.htm", new ProductBranding("Patient Manager Starter").ProductUpdateOrderLink);
            Assert.Equal(string.Empty, new ProductBranding("VORG").CommunicationPurchaseSMSUrl);
            Assert.EndsWith("/", new ProductBranding("VORG").ProductUpdateBaseUrl);
        }

        [Fact]
        public void DefaultBranding_CustomProperties()
        {
            DefaultBranding branding = new DefaultBranding();

            Assert.Equal("Modal", branding.GetCustomProperty("BaseRowEditorModalState"));
            // An unknown custom property reads as an empty string, and setting a property to null
            // makes it read as empty as well.
            Assert.Equal(string.Empty, branding.GetCustomProperty("NO_SUCH_PROPERTY"));

            branding.SetCustomProperty("ENABLE_TAGS", "False");
            Assert.Equal("False", branding.GetCustomProperty("ENABLE_TAGS"));

            branding.SetCustomProperty("ENABLE_TAGS", null);
            Assert.Equal(string.Empty, branding.GetCustomProperty("ENABLE_TAGS"));
        }
    }
}
