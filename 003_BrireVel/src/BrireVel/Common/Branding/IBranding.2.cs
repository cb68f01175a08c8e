using System.Drawing;

namespace BrireVel.Common.Branding
{
    /// <summary>
    /// One implementation supplies all product-specific names, links, images, icons, e-mail
    /// addresses and colours, so the suite can be rebranded without changing calling code.
    /// HasCustomOffice2007Color tells whether CustomOffice2007Color holds a custom colour. Custom
    /// and localized values are looked up by string key.
    /// </summary>
    public interface IBranding
    {
        string OriginalProduct { get; set; }
        string ProductName { get; }
        string ProductShortName { get; }
        string ProductUpdateBaseUrl { get; }
        string ProductNewsUrl { get; }
        string ProductOrderLink { get; }
        string PricingPageLink { get; }
        string ProductUpdateOrderLink { get; }
        string DatabaseInstallerLink { get; }
        string PrerequisitesLink { get; }
        string ShareByEmailLink { get; }
        string ShareByFacebookLink { get; }
        string ShareByTwitterLink { get; }
        string ShareByLinkedInLink { get; }
        string ProductSupportLink { get; }
        bool AllowFeedbackForm { get; }
        Image SplashImage { get; }
        Icon ProductIcon { get; }
        Icon SysTrayDefaultIcon { get; }
        Icon SysTrayNewItemsIcon { get; }
        Icon SysTrayStoppedIcon { get; }
        Image CompanyAccountImage { get; }
        string CompanyAccountName { get; }
        string CompanyName { get; }
        string CompanyWebSite { get; }
        string CompanyContactEmail { get; }
        string CompanyContactInfo { get; }
        string CompanySalesEmail { get; }
        string CompanySupportEmail { get; }
        string CompanyBugReportEmail { get; }
        bool AllowLicenseRequest { get; }
        string LicenseRequestUrl { get; }
        bool AllowTrialLicenseRequest { get; }
        string TrialLicenseRequestUrl { get; }
        string CommunicationPurchaseSMSUrl { get; }
        bool AllowHelp { get; }
        bool AllowOnlineHelp { get; }
        string HtmlHelpsSubfolder { get; }
        string GetCustomProperty(string value);
        string GetLocalizedString(string key);
        void SetCustomProperty(string key, string value);
        string DefaultSystemShortDateFormat { get; }
        string DefaultSystemContactDisplayFormat { get; }
        bool HasCustomOffice2007Color { get; }
        Color CustomOffice2007Color { get; }
    }
}
