/*
 * Supplies the fallback IBranding values that BrandingManager uses when no branding add-in is
 * loaded. Product-dependent members switch on OriginalProduct, which is read from the entry
 * assembly's file version ProductName, and compare exact, case-sensitive names. In every switch an
 * unlisted name yields an empty string, except ProductNewsUrl, which throws. Other members return
 * fixed strings, flags, Blue or null. Feature flags live in a private Hashtable seeded by the
 * constructor and read back through GetCustomProperty.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Diagnostics;

namespace BrireVel.Common.Branding
{
    /// <summary>
    /// This class implements the interface IBranding to customize the product branding.
    /// To do this, implements each attribute.
    /// </summary>
    public class DefaultBranding : IBranding
    {
        /// <summary>
        /// Backing store for custom properties. String keys compare with default string equality,
        /// so they are case-sensitive.
        /// </summary>
        private Hashtable _customProperties = new Hashtable();
        /// <summary>
        /// Seeds flags and settings as text such as "True", "False" or "Modal"; callers get the
        /// text through GetCustomProperty and must parse it themselves. A later SetCustomProperty
        /// with the same key overwrites the seeded value.
        /// </summary>
        public DefaultBranding()
        {
            SetCustomProperty("PM_MR_SHOW_NEW_MEDICAL_NOTE_BUTTONS", "True");
            SetCustomProperty("PM_PATIENT_DASHBOARD_ENABLED", "True");
            SetCustomProperty("PM_DEFAULT_Console_ShowTree", "True");
            SetCustomProperty("PM_DEFAULT_Console_ShowExplorerBar", "False");
            SetCustomProperty("PM_PATIENT_EDITOR_SHOW_TRANSFER_LETTER", "True");
            SetCustomProperty("PM_PATIENT_EDITOR_SHOW_REFERENCE_NUMBER", "True");
            SetCustomProperty("PM_PATIENT_EDITOR_SHOW_STATE_PROVINCE", "True");
            SetCustomProperty("PM_DRUG_PRESCRIPTION_EDITOR_SHOW_REFILLS", "True");
            SetCustomProperty("ERP_ALLOW_NEGATIVE_ITEM_STOCK", "False");
            SetCustomProperty("ALLOW_NEW_DATABASE", "True");
            SetCustomProperty("BaseRowEditorModalState", "Modal");
            SetCustomProperty("AUTO_SCROLL_CALENDAR_TO_CURRENT_HOUR", "False");
            SetCustomProperty("ENABLE_TAGS", "True");
            SetCustomProperty("ENABLE_SPECIAL_OFFERS", "True");
            SetCustomProperty("ENABLE_PREPAID_ITEMS", "True");
            SetCustomProperty("ENABLE_RECIPES", "True");
            SetCustomProperty("ShowComplaintInPatientConsultation", "True");
            SetCustomProperty("ShowMedicalRecordInPatientConsultation", "True");
            SetCustomProperty("ShowClinicalFindingsInPatientConsultation", "True");
            SetCustomProperty("ShowParaclinicalFindingsInPatientConsultation", "True");
            SetCustomProperty("PM_DISPLAY_CUSTOMER_AS_PATIENT", "True");
            SetCustomProperty("PM_ENABLE_TABLETS", "True");
        }

        /// <summary>
        /// Recomputed on each read from the entry assembly's file version ProductName, so every
        /// product switch below depends on that metadata. With no entry assembly the name is empty,
        /// and an empty name falls to each switch's default.
        /// </summary>
        public virtual string OriginalProduct
        {
            get {
                if (Assembly.GetEntryAssembly() != null)
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
                    if (info != null)
                        return info.ProductName;
                }
                return string.Empty; 
            }
            // Assigning throws, so the product name cannot be changed on this class.
            // BrandingManager sets OriginalProduct only on add-in brandings it loads and creates
            // DefaultBranding without setting it.
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Same as OriginalProduct unless overridden. ProductShortName returns this value for three
        /// of its names, so an override here also changes that result.
        /// </summary>
        public virtual string ProductName 
	    { 
		    get 
		    { 
			    return this.OriginalProduct; 
		    } 
	    } 


	    /// <summary>
	    /// Maps exact product names to a family name. Matching is case-sensitive, and names not
	    /// listed, including the empty name, give an empty string.
	    /// </summary>
	    public virtual string ProductShortName
	    {
		    get
		    {
			    switch (this.OriginalProduct)
			    {
				    case "VORG Express":
				    case "VORG":
				    case "Hospital Manager":
					    return this.ProductName;

				    case "Patient Manager Advanced":
                    case "Patient Manager Express":
                    case "Patient Manager Standard":
                    case "Patient Manager Lite":
                    case "Patient Manager Starter":
					    return "Patient Manager";
				    default:
					    return string.Empty;
			    }
		    }
	    }

	    /// <summary>
	    /// Returns the same address for every product; DatabaseInstallerLink and PrerequisitesLink
	    /// below are fixed in the same way.
	    /// </summary>
	    public virtual string ProductUpdateBaseUrl
	    {
            get { return "http://www.vendor.example/Downloads/"; }
	    }

        public virtual string DatabaseInstallerLink
        {
            get { return "http://www.vendor.example/download/BrireVel.DatabaseInstaller.exe"; }
        }

        public virtual string PrerequisitesLink
        {
            get { return "http://www.vendor.example/download/prerequisites/BrireVel.Prerequisites.exe"; }
        }

        public virtual bool AllowFeedbackForm
        {
            get { return true; }
        }

	    /// <summary>
	    /// Unlike the other product switches, a name outside the four listed cases makes this
	    /// getter throw NotImplementedException. That includes the empty name when there is no
	    /// entry assembly, so callers reading it for other products must handle the exception.
	    /// </summary>
	    public virtual string ProductNewsUrl
	    {
		    get
		    {
                switch (this.OriginalProduct)
                {
                    case "Patient Manager Express":
                        return "http://vendor.example/news/pme/news.zip";

                    case "Patient Manager Advanced":
                        return "http://vendor.example/news/pm/news.zip";

                    case "VORG Express":
                        return "http://vendor.example/news/vorge/news.zip";

                    case "VORG":
                        return "http://vendor.example/news/vorg/news.zip";
                }
                throw new NotImplementedException("DefaultBranding not implemented for " + this.OriginalProduct);
		    }
	    }

        /// <summary>
        /// Exactly one product name gets a link here, as in the Facebook, Twitter and LinkedIn
        /// variants below. Every other name returns an empty string, so an empty result means no
        /// share link for that product.
        /// </summary>
        public virtual string ShareByEmailLink
        {
            get
            {
                switch (this.OriginalProduct)
                {
                    case "Patient Manager Starter":
                        return "http://vendor.example/en/products/pm/share-pmstarter-email.htm";

                    default:
                        return string.Empty;
                }
            }
        }

        public virtual string ShareByFacebookLink
        {
            get
            {
                switch (this.OriginalProduct)
                {
                    case "Patient Manager Starter":
                        return "http://vendor.example/en/products/pm/share-pmstarter-facebook.htm";

                    default:
                        return string.Empty;
                }
            }
        }

        public virtual string ShareByTwitterLink
        {
            get
            {
                 switch (this.OriginalProduct)
                {
                    case "Patient Manager Starter":
                        return "http://vendor.example/en/products/pm/share-pmstarter-twitter.htm";

                    default:
                        return string.Empty;
                }
            }
        }

        public virtual string ShareByLinkedInLink
        {
            get
            {
                switch (this.OriginalProduct)
                {
                    case "Patient Manager Starter":
                        return "http://vendor.example/en/products/pm/share-pmstarter-linkedin.htm";

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Each listed name maps to its own order address. Two names are listed only to return the
        /// empty string that the default also gives.
        /// </summary>
        public virtual string ProductOrderLink
        {
            get
            {
                switch (this.OriginalProduct)
                {
                    case "Hospital Manager":
                        return "https://secure.shareit.com/shareit/cart.html?PRODUCT[300577217]=1&currencies=USD_EUR";

                    case "Patient Manager Advanced":
                        return "https://secure.shareit.com/shareit/cart.html?PRODUCT[300543773]=1&currencies=USD_EUR";

                    case "Patient Manager Express":
                        return "https://secure.shareit.com/shareit/cart.html?PRODUCT[300543775]=1&currencies=USD_EUR";

                    case "Patient Manager Standard":
                        return "https://secure.shareit.com/shareit/cart.html?PRODUCT[300551349]=1&currencies=USD_EUR";

                    case "Patient Manager Lite":
                        return "https://secure.shareit.com/shareit/cart.html?PRODUCT[300551350]=1&currencies=USD_EUR";

                    case "Patient Manager Starter":
                        return string.Empty;

                    case "VORG Express":
                        return string.Empty;

                    case "VORG":
                        return "http://www.shareit.com/product.html?cart=1&productid=300060915&languageid=1&stylefrom=300060915&backlink=http%3A%2F%2Fwww.vendor.example%2Fen%2Fproducts%2Fvorg%2Fvorgtrial.htm&cookies=1&oplayout=USA&currencies=USD";

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// All six listed names return the same support page; names not listed, and the empty name,
        /// still get the empty default.
        /// </summary>
        public virtual string ProductSupportLink
        {
            get
            {
                switch (this.OriginalProduct)
                {
                    case "Hospital Manager":
                        return "http://www.vendor.example/en/products/pm/support.htm";

                    case "Patient Manager Advanced":
                        return "http://www.vendor.example/en/products/pm/support.htm";

                    case "Patient Manager Express":
                        return "http://www.vendor.example/en/products/pm/support.htm";

                    case "Patient Manager Standard":
                        return "http://www.vendor.example/en/products/pm/support.htm";

                    case "Patient Manager Lite":
                        return "http://www.vendor.example/en/products/pm/support.htm";

                    case "Patient Manager Starter":
                        return "http://www.vendor.example/en/products/pm/support.htm";

                    default:
                        return string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Five names share one pricing page; the remaining explicit case returns empty exactly
        /// like the default.
        /// </summary>
        public virtual string PricingPageLink
        {
            get
            {
                switch (this.OriginalProduct)
                {
                    case "Hospital Manager":
                    case "Patient Manager Advanced":
                    case "Patient Manager Express":
                    case "Patient Manager Standard":
                    case "Patient Manager Lite":
                        return "http://www.vendor.example/en/products/pm/buy.htm";
                    case "Patient Manager Starter":
                        return string.Empty;
                    default:
                        return string.Empty;
                }
            }
        }

	    /// <summary>
	    /// The switch has no default, so any unmatched name falls out to the final return of an
	    /// empty string.
	    /// </summary>
	    public virtual string ProductUpdateOrderLink
	    {
		    get
		    {
			    switch (this.OriginalProduct)
			    {
				    case "Patient Manager Advanced":
                        return "https://secure.shareit.com/shareit/cart.html?PRODUCT[300543776]=1&currencies=USD_EUR";

                    case "Patient Manager Express":
                        return "https://secure.shareit.com/shareit/cart.html?PRODUCT[300543777]=1&currencies=USD_EUR";

                    case "Patient Manager Starter":
                        return "http://www.vendor.example/en/products/pm/buy.htm";
                }
			    return string.Empty;
		    }
	    }

        /// <summary>
        /// Names are grouped by license form page; the second case returns the same page as the
        /// first group.
        /// </summary>
        public virtual string TrialLicenseRequestUrl 
        { 
            get
            {
                switch (this.OriginalProduct)
                {
                    case "Hospital Manager":
                    case "Patient Manager Express":
                    case "Patient Manager Standard":
                    case "Patient Manager Lite":
                        return "http://www.vendor.example/BrireVel.Web.LicenseServer/PatientManager30DaysLicenseForm.aspx";

                    case "Patient Manager Advanced":
                        return "http://www.vendor.example/BrireVel.Web.LicenseServer/PatientManager30DaysLicenseForm.aspx";

                    case "Patient Manager Starter":
                        return "http://www.vendor.example/BrireVel.Web.LicenseServer/PatientManagerStarterLicenseForm.aspx";

                    case "VORG Express":
                        return "http://www.vendor.example/BrireVel.Web.LicenseServer/VorgLicenseForm.aspx";

                    case "VORG":
                        return "http://www.vendor.example/BrireVel.Web.LicenseServer/VorgTeamLicenseForm.aspx";

                    case "Valvovo CRM":
                    case "Valvovo CRM Express":
                        return "http://www.vendor.example/BrireVel.Web.LicenseServer/ValvovoCRMLicenseForm.aspx";

                    case "Valvovo CRM Invoicer":
                        return "http://www.vendor.example/BrireVel.Web.LicenseServer/InvoicerLicenseForm.aspx";

                    default:
                        return string.Empty; 
                }
            }
	    }

	    /// <summary>
	    /// The second group of names is listed but shares the default, so only the first six names
	    /// get a purchase page.
	    /// </summary>
	    public virtual string CommunicationPurchaseSMSUrl
	    {
		    get
		    {
			    switch (this.OriginalProduct)
			    {
				    case "Hospital Manager":
				    case "Patient Manager Express":
				    case "Patient Manager Standard":
				    case "Patient Manager Lite":
				    case "Patient Manager Advanced":
				    case "Patient Manager Starter":
					    return "http://www.vendor.example/en/products/pm/buy-sms-credits.htm";
				    
				    case "VORG Express":
				    case "VORG":
				    case "Valvovo CRM":
				    case "Valvovo CRM Express":
				    case "Valvovo CRM Invoicer":
				    default:
					    return string.Empty;
			    }
		    }
	    }

        /// <summary>
        /// Images, icons and CompanyAccountName are null here; per the interface, a null
        /// CompanyAccountName means the default name is used.
        /// </summary>
        public virtual System.Drawing.Image SplashImage
        {
            get { return null; }
        }

        public virtual System.Drawing.Image CompanyAccountImage
        {
            get { return null; }
        }

        public virtual string CompanyAccountName
        {
            get { return null; }
        }

        public virtual System.Drawing.Icon ProductIcon
        {
            get { return null; }
        }

        public virtual System.Drawing.Icon SysTrayDefaultIcon
        {
            get { return null; }
        }

        public virtual System.Drawing.Icon SysTrayNewItemsIcon
        {
            get { return null; }
        }

        public virtual System.Drawing.Icon SysTrayStoppedIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Company details are fixed strings that do not depend on OriginalProduct;
        /// CompanyContactInfo returns an empty string.
        /// </summary>
        public virtual string CompanyName
        {
            get { return "BrireVel"; }
        }

        public virtual string CompanyWebSite
        {
            get { return "http://www.vendor.example"; }
        }

        public virtual string CompanyContactEmail
        {
            get { return "contact@vendor.example"; }
        }

        public virtual string CompanyContactInfo
        {
            get { return ""; }
        }

        public virtual string CompanySalesEmail
        {
            get { return "sales@vendor.example"; }
        }

        public virtual string CompanySupportEmail
        {
            get { return "support@vendor.example"; }
        }

        public virtual string CompanyBugReportEmail
        {
            get { return "bugs@vendor.example"; }
        }

        /// <summary>
        /// AllowLicenseRequest and AllowTrialLicenseRequest are both true. The trial address comes
        /// from the product switch in TrialLicenseRequestUrl, while LicenseRequestUrl is an empty
        /// string.
        /// </summary>
        public virtual bool AllowLicenseRequest
        {
            get { return true; }
        }

        public virtual string LicenseRequestUrl
        {
            get { return ""; }
        }

        public virtual bool AllowTrialLicenseRequest
        {
            get { return true; }
        }

        public virtual bool AllowHelp
        {
            get { return true; }
        }

        /// <summary>
        /// Not virtual, so a subclass can only hide it with new. As a relative path it resolves
        /// against the process's current directory when passed to file APIs.
        /// </summary>
        public string HtmlHelpsSubfolder
        {
            get { return ".\\htmlhelp"; }
        }

        public virtual bool AllowOnlineHelp
        {
            get { return true; }
        }

        /// <summary>
        /// Returns null for every key; DefaultSystemShortDateFormat and
        /// DefaultSystemContactDisplayFormat below return empty strings.
        /// </summary>
        public virtual string GetLocalizedString(string key)
        {
            return null;
        }

        public virtual string DefaultSystemShortDateFormat
        {
            get { return string.Empty; }
        }

        public virtual string DefaultSystemContactDisplayFormat
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// A missing key or a stored null reads as an empty string, so an unset flag cannot be told
        /// apart from one set to empty. A null key makes the Hashtable indexer throw
        /// ArgumentNullException.
        /// </summary>
        public string GetCustomProperty(string key)
        {
            return _customProperties[key] as string ?? string.Empty;
        }

        /// <summary>
        /// Adds or replaces the entry; a null key throws ArgumentNullException, and a null value is
        /// stored but reads back as empty.
        /// </summary>
        public void SetCustomProperty(string key, string value)
        {
            _customProperties[key] = value;
        }


        #region IBranding Members


        /// <summary>
        /// Per the interface comment, false means the default blue theme is in use;
        /// CustomOffice2007Color still returns Blue.
        /// </summary>
        public virtual bool HasCustomOffice2007Color
        {
            get { return false; }
        }

        public virtual System.Drawing.Color CustomOffice2007Color
        {
            get { return System.Drawing.Color.Blue; }
        }

        #endregion
    }
}
