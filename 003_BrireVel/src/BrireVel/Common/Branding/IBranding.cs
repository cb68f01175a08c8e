using System.Drawing;

namespace BrireVel.Common.Branding
{
    /// <summary>
    /// This interface is to be used to implement a class for custom branding.
    /// </summary>
    public interface IBranding
    {
        /*******************************************************************
		 * 
		 * ProductName
		 * 
		 * This attribute must return the name of the product as it's to be seen by the customer.
		 * 
        /*******************************************************************/
        string OriginalProduct { set; get; }

        /// <summary>
        /// Display name of the product. DefaultBranding returns OriginalProduct here, so an empty
        /// OriginalProduct gives an empty name.
        /// </summary>
        string ProductName { get; }
        /// <summary>
        /// DefaultBranding maps every Patient Manager edition to one shared short name and returns
        /// empty for any product it does not list.
        /// </summary>
        string ProductShortName { get; }
        /// <summary>
        /// Base address that update downloads are resolved against. DefaultBranding ends it with a
        /// slash, so relative file names can be appended directly.
        /// </summary>
        string ProductUpdateBaseUrl { get; }

        /// <summary>
        /// Download links for the database installer and the prerequisites package. DefaultBranding
        /// gives the same links for every product.
        /// </summary>
        string DatabaseInstallerLink { get; }
        string PrerequisitesLink { get; }

        /// <summary>
        /// When false, the product hides its feedback form.
        /// </summary>
        bool AllowFeedbackForm { get; }

        /// <summary>
        /// Address of the news archive. DefaultBranding throws NotImplementedException for any
        /// product without a news feed, so callers must be ready for that exception.
        /// </summary>
        string ProductNewsUrl { get; }
        /// <summary>
        /// Store and support links. An empty string means the product has no such page.
        /// </summary>
        string ProductOrderLink { get; }
        string ProductSupportLink { get; }
        string PricingPageLink { get; }
        /// <summary>
        /// Order link for an update, separate from the full-product order link. It is empty for
        /// products that cannot be upgraded this way.
        /// </summary>
        string ProductUpdateOrderLink { get; }
        /// <summary>
        /// Page where a trial license is requested. It is chosen by OriginalProduct and is empty
        /// when no form exists.
        /// </summary>
        string TrialLicenseRequestUrl { get; }

        /// <summary>
        /// Page for buying SMS credits. DefaultBranding returns it only for the Patient Manager
        /// family and Hospital Manager.
        /// </summary>
        string CommunicationPurchaseSMSUrl { get; }
        /// <summary>
        /// Sharing pages. DefaultBranding fills these only for the Starter edition and returns
        /// empty for every other product.
        /// </summary>
        string ShareByEmailLink { get; }
        string ShareByFacebookLink { get; }
        string ShareByTwitterLink { get; }
        string ShareByLinkedInLink { get; }

        /*******************************************************************
		 * 
		 * SplashImage
		 * 
		 * This attribute must return the splash image .
		 * 
        /*******************************************************************/
        Image SplashImage { get; }
        
        /*******************************************************************
		 * 
		 * CompanyAccountImage
		 * 
		 * This attribute must return the image used for the
		 * company account.
		 * 
        /*******************************************************************/
        Image CompanyAccountImage { get; }
        
        /*******************************************************************
		 * 
		 * CompanyAccountName
		 * 
		 * This attribute must return the name of the company account, or null
		 * if the default name is to be used.
		 * 
        /*******************************************************************/
        string CompanyAccountName { get; }


        /*******************************************************************
		 * 
		 * ProductIcon
		 * 
		 * This attribute must return the product icon shown on the
		 * title bar of the product windows.
		 * 
        /*******************************************************************/
        Icon ProductIcon { get; }
        
        
        /*******************************************************************
		 * 
		 * SysTrayDefaultIcon
		 * SysTrayNewItemsIcon
		 * SysTrayStoppedIcon
		 * These attributes must return the appropriate icon for each state
		 * on the SysTray icon.
		 * 
        /*******************************************************************/
        Icon SysTrayDefaultIcon { get; }
        /// <summary>
        /// Icon shown in the tray while new items are waiting.
        /// </summary>
        Icon SysTrayNewItemsIcon { get; }
        /// <summary>
        /// Icon shown in the tray while the product is stopped. DefaultBranding returns null for
        /// every icon, so callers must fall back to their own.
        /// </summary>
        Icon SysTrayStoppedIcon { get; }
        
        
        /*******************************************************************
		 * CompanyName, CompanyWebSite, CompanyContactEmail, CompanySupportEmail,
		 * CompanyBugReportEmail, CompanySalesEmail
		 * 
		 * These attributes must return the respective company data.
		 * 
        /*******************************************************************/
        string CompanyName { get; }
        /// <summary>
        /// Company web site and contact details. CompanyContactInfo is free text and may be empty.
        /// </summary>
        string CompanyWebSite { get; }
        string CompanyContactEmail { get; }
        string CompanyContactInfo { get; }
        /// <summary>
        /// Addresses for sales, support and bug reports.
        /// </summary>
        string CompanySalesEmail { get; }
        string CompanySupportEmail { get; }
        string CompanyBugReportEmail { get; }
        
        
        /*******************************************************************
		 * 
		 * AllowLicenseRequest
		 * 
		 * This attribute must return if the user is allowed to request
		 * a new license or not.
		 * 
        /*******************************************************************/
        bool AllowLicenseRequest { get; }
        
        /*******************************************************************
		 * 
		 * AllowTrialLicenseRequest
		 * 
		 * This attribute must return if the user is allowed to request
		 * a new trial license or not.
		 * 
        /*******************************************************************/
        bool AllowTrialLicenseRequest { get; }
        
        
        /*******************************************************************
		 * 
		 * LicenseRequestUrl
		 * 
		 * This attribute must return the url where the user must access to 
		 * request a new license.
		 * 
        /*******************************************************************/
        string LicenseRequestUrl { get; }
        
        
        /*******************************************************************
		 * 
		 * AllowHelp
		 * 
		 * This attribute must return if help is allowed or not.
		 * 
        /*******************************************************************/
        bool AllowHelp { get; }
		       
		      
		/*******************************************************************
		 * 
		 * HtmlHelpsSubfolder
		 * 
		 * This attribute must return the relative path to be used as the
		 * folder where the help files will be found. 
		 * 
        /*******************************************************************/
        string HtmlHelpsSubfolder { get; }
        
        
        /*******************************************************************
		 * 
		 * AllowOnlineHelp
		 * 
		 * This attribute must return if online help is allowed or not.
		 * 
        /*******************************************************************/
        bool AllowOnlineHelp { get; }
        
        
        /*******************************************************************
		 * 
		 * GetLocalizedString
		 * 
		 *  This attribute must return the localized string for the passed value.
		 * 
        /*******************************************************************/
        string GetLocalizedString(string key);


        /*******************************************************************
		 * 
		 * DefaultSystemShortDateFormat
		 * 
		 *  This attribute must define the default Date format for new users.
		 * 
        /*******************************************************************/
        string DefaultSystemShortDateFormat { get; }

        /*******************************************************************
		 * 
		 * DefaultSystemContactDisplayFormat
		 * 
		 *  This attribute must define the default Contact display format for new users.
		 * 
        /*******************************************************************/
        string DefaultSystemContactDisplayFormat { get; }
        
		/*******************************************************************
		 * 
		 * GetCustomProperty
		 * 
		 *  This method must return a custom property.
		 * 
        /*******************************************************************/
        string GetCustomProperty(string key);


        /*******************************************************************
		 * 
		 * SetCustomProperty
		 * 
		 *  This method must set a custom property.
		 * 
        /*******************************************************************/
        void SetCustomProperty(string key, string value);
        

        /*******************************************************************
		 * 
		 * HasCustomOffice2007Color
		 * 
		 * This attribute must returns if the product is using the default
		 * Office 2007 UI theme color (blue) or not.
		 * true if is not using, false otherwise
		/*******************************************************************/
        bool HasCustomOffice2007Color { get; }

        /*******************************************************************
		 * 
		 * CustomOffice2007Color
		 * 
		 *  This attribute must returns the custom Office 2007 UI theme color.
		 
        /*******************************************************************/
        System.Drawing.Color CustomOffice2007Color { get; }
    }
}
