/*
 * Defines the permission key strings and user group identifiers, groups the keys into per-area
 * arrays, and works out which default access level a group has for a key. GetPermissionsKeys joins
 * the area arrays chosen by an AppFamily value into one flat list of keys.
 * GetDefaultPermissionValueForGroup answers for one group identifier and one key in three ordered
 * stages: first key-wide rules, then redirects of dependent keys to the key they follow, then a
 * table per group. GetDefaultPermissionKeyFromExistingPermissionKey names the key whose setting a
 * dependent key follows. No state is kept: every member is a constant or a static function of its
 * arguments.
 */
namespace BrireVel.Common
{
  /// <summary>
  /// Every member is const or static, so callers reach them through the type name. Const values are
  /// compiled into each assembly that reads them, so changing a key's value means rebuilding every
  /// such assembly.
  /// </summary>
  public class PermissionConstants
  {
    /// <summary>
    /// Each value is an area prefix (Base, Office, ERP, Medical, Communication or Messaging)
    /// usually followed by the field name. The values must stay const because the switch statements
    /// below use them as case labels, and C# allows only compile-time constants there.
    /// </summary>
    public const string ReportsModule_Access = "Base_ReportsModule_Access";
    /// <summary>
    /// No group table lists this key, so only Managers and Administrators get Full for it, through
    /// their default branch. OutlookSync inherits that same result.
    /// </summary>
    public const string ToolsModule_Access = "Base_ToolsModule_Access";
    public const string AdministrationModule_Access = "Base_AdministrationModule_Access";
    public const string Administration_AddReportTemplates = "Base_Administration_AddReportTemplates";
    public const string Administration_EditReportTemplates = "Base_Administration_EditReportTemplates";
    public const string HelpModule_Access = "Base_HelpModule_Access";
    public const string TouchApp_Access = "Base_TouchApp_Access";

    /// <summary>
    /// GetPermissionsKeys adds the Office keys for every app family.
    /// </summary>
    public const string OfficeModule_Access = "Office_OfficeModule_Access";
    public const string Calendar_Access = "Office_Calendar_Access";
    public const string Calendar_Create = "Office_Calendar_Create";
    public const string OutlookSync = "Office_OutlookSync";

    /// <summary>
    /// The Sales keys are returned by PermissionsKeys_CRM, which both the CRM and PatientManager
    /// families receive.
    /// </summary>
    public const string SalesModule_Access = "ERP_SalesModule_Access";
    public const string SalesModule_AccessDashboard = "ERP_SalesModule_AccessDashboard";
    public const string SalesModule_AccessTodayTransactionsOnly = "ERP_SalesModule_AccessTodayTransactionsOnly";
    public const string SalesModule_Create = "ERP_SalesModule_Create";
    public const string SalesModule_Invoices_Create = "ERP_SalesModule_Invoices_Create";
    public const string SalesModule_Invoices_Edit = "ERP_SalesModule_Invoices_Edit";
    /// <summary>
    /// The stored string differs from the field name here: it ends in InvoiceUnitPrice. Code that
    /// matches keys by raw text must use the value, not the field name. The same holds for the
    /// other Change keys and for Checkins_AccessAllMedics.
    /// </summary>
    public const string SalesModule_Invoices_Change_UnitPrice = "ERP_SalesModule_Invoices_Change_InvoiceUnitPrice";
    public const string SalesModule_Invoices_Change_Discount = "ERP_SalesModule_Invoices_Change_InvoiceDiscount";
    public const string SalesModule_Invoices_Change_Tax = "ERP_SalesModule_Invoices_Change_InvoiceTax";
    public const string SalesModule_Invoices_Change_InvoiceNo = "ERP_SalesModule_Invoices_Change_InvoiceNo";
    public const string SalesModule_Invoices_Change_InvoiceSeries = "ERP_SalesModule_Invoices_Change_InvoiceSeries";
    public const string SalesModule_Invoices_Delete = "ERP_SalesModule_Invoices_Delete";
    public const string SalesModule_Receipts_Create = "ERP_SalesModule_Receipts_Create";
    public const string SalesModule_Receipts_Edit = "ERP_SalesModule_Receipts_Edit";
    public const string SalesModule_Receipts_Change_UnitPrice = "ERP_SalesModule_Receipts_Change_ReceiptUnitPrice";
    public const string SalesModule_Receipts_Change_Discount = "ERP_SalesModule_Receipts_Change_ReceiptDiscount";
    public const string SalesModule_Receipts_Change_Tax = "ERP_SalesModule_Receipts_Change_ReceiptTax";
    public const string SalesModule_Receipts_Change_ReceiptNo = "ERP_SalesModule_Receipts_Change_ReceiptNo";
    public const string SalesModule_Receipts_Change_ReceiptSeries = "ERP_SalesModule_Receipts_Change_ReceiptSeries";
    public const string SalesModule_Receipts_Delete = "ERP_SalesModule_Receipts_Delete";
    public const string SalesModule_Payments_Create = "ERP_SalesModule_Payments_Create";
    public const string SalesModule_Payments_Edit = "ERP_SalesModule_Payments_Edit";
    public const string SalesModule_Payments_Delete = "ERP_SalesModule_Payments_Delete";
    public const string SalesModule_Copayers_Create = "ERP_SalesModule_Copayers_Create";

    /// <summary>
    /// Despite their module names, these six keys are also part of PermissionsKeys_CRM.
    /// </summary>
    public const string PurchasesModule_Access = "ERP_PurchasesModule_Access";
    public const string PurchasesModule_Create = "ERP_PurchasesModule_Create";
    public const string CompanyModule_Access = "ERP_CompanyModule_Access";
    public const string CompanyModule_Recipes = "ERP_CompanyModule_Recipes";
    public const string CompanyModule_BOMs = "ERP_CompanyModule_BOMs";
    public const string BankingModule_Access = "ERP_BankingModule_Access";

    //PatientManager
    //Patients
    public const string PatientsList_Access = "Medical_PatientsList_Access";
    public const string Patients_Create = "Medical_Patients_Create";
    public const string Patients_Edit = "Medical_Patients_Edit";
    public const string PatientChart_Access = "Medical_PatientChart_Access";

    //Checkins
    public const string Checkins_Access = "Medical_Checkins_Access";
    /// <summary>
    /// This value carries the Office prefix while the other check-in keys carry Medical. It is
    /// still returned by PermissionsKeys_Medical, not PermissionsKeys_Office.
    /// </summary>
    public const string Checkins_Create = "Office_Checkins_Create";
    public const string Checkins_AccessAllMedics = "Medical_Checkins_ViewAllMedics";
    public const string Checkins_Edit = "Medical_Checkins_Edit";
    public const string Checkins_Delete = "Medical_Checkins_Delete";

    //Medical Records
    public const string MedicalRecords_Access = "Medical_MedicalRecords_Access";
    public const string MedicalRecords_Create = "Medical_MedicalRecords_Create";
    public const string MedicalRecords_AccessWhileInpatient = "Medical_MedicalRecords_AccessWhileInpatient";
    public const string MedicalRecords_Edit = "Medical_MedicalRecords_Edit";
    public const string MedicalRecords_Delete = "Medical_MedicalRecords_Delete";

    public const string Diagnoses_AllowFreeTextEntry = "Medical_Diagnoses_AllowFreeTextEntry";

    public const string BillableDrugs_AllowEditOfDosageAdminFreqency = "Medical_BillableDrugs_AllowEditOfDosageAdminFreqency";
    public const string NotBillableDrugs_AllowEditOfDosageAdminFreqency = "Medical_NotBillableDrugs_AllowEditOfDosageAdminFreqency";

    //Patient Documents
    public const string PatientDocuments_Access = "Medical_PatientDocuments_Access";

    //Laboratory
    public const string Laboratory_Access = "Medical_Laboratory_Access";
    public const string Laboratory_Create = "Medical_Laboratory_Create";
    public const string Laboratory_Edit = "Medical_Laboratory_Edit";
    public const string Laboratory_Delete = "Medical_Laboratory_Delete";
    public const string Laboratory_Edit_CompletedLabDocuments = "Medical_Laboratory_Edit_CompletedLabDocuments";
    public const string Laboratory_Edit_Requests = "Medical_Laboratory_Edit_Requests";

    //Imaging
    public const string Imaging_Access = "Medical_Imaging_Access";
    public const string Imaging_Create = "Medical_Imaging_Create";
    public const string Imaging_Edit = "Medical_Imaging_Edit";
    public const string Imaging_Delete = "Medical_Imaging_Delete";
    public const string Imaging_Edit_CompletedImaging = "Medical_Imaging_Edit_CompletedImaging";
    public const string Imaging_Edit_Requests = "Medical_Imaging_Edit_Requests";

    public const string NurseNotes_Access = "Medical_NurseNotes_Access";
    public const string NurseNotes_Create = "Medical_NurseNotes_Create";
    public const string NurseNotes_Edit = "Medical_NurseNotes_Edit";
    public const string NurseNotes_Delete = "Medical_NurseNotes_Delete";

    //Pharmacy
    public const string Pharmacy_Access = "Medical_Pharmacy_Access";
    public const string Pharmacy_AccessBillableDrugs = "Medical_Pharmacy_AccessBillableDrugs";
    public const string Pharmacy_AccessPrepaid = "Medical_Pharmacy_AccessPrepaid";
    public const string Pharmacy_DispensePrepaid = "Medical_Pharmacy_DispensePrepaid";
    public const string Pharmacy_DispenseByReceipt = "Medical_Pharmacy_DispenseByReceipt";
    public const string Pharmacy_DispenseByInvoice = "Medical_Pharmacy_DispenseByInvoice";

    //Inpatient
    public const string Inpatients_Access = "Medical_Inpatients_Access";
    public const string Inpatients_CreateAdmission = "Medical_Inpatients_CreateAdmission";
    public const string Inpatients_EditAdmissionDates = "Medical_Inpatients_EditAdmissionDates";
    public const string Inpatients_DeleteAdmission = "Medical_Inpatients_DeleteAdmission";

    //Administration --other
    public const string Administration_CreateExternalMedics = "Medical_Administration_CreateExternalMedics";
    /// <summary>
    /// The six BillableItems keys have no group defaults of their own. Both
    /// GetDefaultPermissionKeyFromExistingPermissionKey and GetDefaultPermissionValueForGroup map
    /// them to SalesModule_Invoices_Create, so a group's default for any of them equals its default
    /// for creating invoices.
    /// </summary>
    public const string BillableItems_AllowChanges = "Medical_BillableItems_AllowChanges";
    public const string BillableItems_AllowOnlyBillingOfInStockItems = "Medical_BillableItems_AllowOnlyBillingOfInStockItems";
    public const string BillableItems_AllowLocationSelection = "Medical_BillableItems_AllowLocationSelection";
    public const string BillableItems_AllowCopayerSelection = "Medical_BillableItems_AllowCopayerSelection";
    public const string BillableItems_AllowBuildInvoice = "Medical_BillableItems_AllowBuildInvoice";
    public const string BillableItems_AllowEditingOfBuiltInvoice = "Medical_BillableItems_AllowEditingOfBuiltInvoice";

    /// <summary>
    /// The Communication keys are common to every app family.
    /// </summary>
    public const string CommunicationModule_Access = "Communication_CommunicationModule_Access";
    public const string CommunicationModule_SendQuickSMS = "Communication_SendQuickSMS";

    /// <summary>
    /// The Messaging keys are added only for the PatientManager family.
    /// </summary>
    public const string MessagingModule_Access = "Messaging_MessagingModule_Access";
    public const string MessagingModule_SendToChannel = "Messaging_SendToChannel";

    //User Group GUIDs    
    public const string AssistantsGroupGuid = "64D131CF-0968-4e80-957B-0A7AE55587B1";
    /// <summary>
    /// GetDefaultPermissionValueForGroup compares these identifiers in a string switch, which is
    /// ordinal and case-sensitive. A caller must therefore pass each identifier with exactly the
    /// casing written here.
    /// </summary>
    public const string NursesGroupGuid = "9D773839-8810-4860-9B68-1B3DEC431EDE";

    public const string CashiersGroupGuid = "69131EDE-EF4D-49cc-B721-1B8DBB561A7B";
    public const string FinancialGroupGuid = "65AEE783-96F1-4aca-AF29-EFAC791F3EBA";
    public const string FrontDeskGroupGuid = "6325C7C8-6D6E-4bb2-A02F-129010692B39";
    public const string LaboratoryGroupGuid = "7A37AC75-2DF7-454d-B26D-9D0446961C2A";
    public const string ImagingGroupGuid = "E0B3AF9B-595D-49d8-B5BB-1B130C15AD20";
    public const string ManagersGroupGuid = "BF1B875A-CCC8-43ac-BE11-55612AB7CBB7";
    public const string MedicsGroupGuid = "FE54E07E-8C55-4027-96E8-9998AABE2305";
    public const string PharmacistsGroupGuid = "2319FC2C-7C98-4d80-A510-F1B4C5FFDC74";
    public const string PurchasesGroupGuid = "A3D8E9D3-9F1F-45ae-8CB8-5CD1246250CA";
    public const string MarketingGroupGuid = "C21786FB-720D-46c4-921D-D6A51CA8079A";

    /// <summary>
    /// These three identifiers are all lower case, while the ones above mix upper and lower case
    /// segments. Example: passing the Administrators identifier in upper case matches no case, so
    /// it falls through to None.
    /// </summary>
    public const string AdministratorsGroupGuid = "4da7f67d-6233-4f7d-8d0a-b82700e8a17e";
    public const string UsersGroupGuid = "dcd99a67-f4e8-431c-9567-0a9c1f262af7";
    public const string GuestsGroupGuid = "78ad0574-c31b-46a7-b1fc-677cd38339b9";

    /// <summary>
    /// Each of these getters builds a new array on every read, so a caller may sort or change the
    /// result without affecting later reads. The order of entries here is the order
    /// GetPermissionsKeys returns them in.
    /// </summary>
    public static string[] PermissionsKeys_Base
    {
      get
      {
        return new string[]
        {
          ReportsModule_Access,
          ToolsModule_Access,
          AdministrationModule_Access,
          Administration_AddReportTemplates,
          Administration_EditReportTemplates,
          HelpModule_Access,
          TouchApp_Access
        };
      }
    }
    /// <summary>
    /// Four Office keys, added for every family.
    /// </summary>
    public static string[] PermissionsKeys_Office
    {
      get
      {
        return new string[]
        {
          OfficeModule_Access,
          Calendar_Access,
          Calendar_Create,
          OutlookSync
        };
      }
    }
    /// <summary>
    /// Despite its name, this array carries the Purchases, Company and Banking keys as well as the
    /// Sales keys. Any family that receives it therefore gets all 30 ERP-prefixed keys.
    /// </summary>
    public static string[] PermissionsKeys_CRM
    {
      get
      {
        return new string[]
        {
          SalesModule_Access,
          SalesModule_AccessDashboard,
          SalesModule_AccessTodayTransactionsOnly,
          SalesModule_Create,
          SalesModule_Invoices_Create,
          SalesModule_Invoices_Edit,
          SalesModule_Invoices_Change_UnitPrice,
          SalesModule_Invoices_Change_Discount,
          SalesModule_Invoices_Change_Tax,
          SalesModule_Invoices_Change_InvoiceNo,
          SalesModule_Invoices_Change_InvoiceSeries,
          SalesModule_Invoices_Delete,
          SalesModule_Receipts_Create,
          SalesModule_Receipts_Edit,
          SalesModule_Receipts_Change_UnitPrice,
          SalesModule_Receipts_Change_Discount,
          SalesModule_Receipts_Change_Tax,
          SalesModule_Receipts_Change_ReceiptNo,
          SalesModule_Receipts_Change_ReceiptSeries,
          SalesModule_Receipts_Delete,
          SalesModule_Payments_Create,
          SalesModule_Payments_Edit,
          SalesModule_Payments_Delete,
          SalesModule_Copayers_Create,

        PurchasesModule_Access,
        PurchasesModule_Create,
        CompanyModule_Access,
        CompanyModule_Recipes,
        CompanyModule_BOMs,
        BankingModule_Access,
        };
      }
    }
    /// <summary>
    /// Holds 51 keys: every Medical-prefixed constant plus Checkins_Create. Only the PatientManager
    /// family receives them.
    /// </summary>
    public static string[] PermissionsKeys_Medical
    {
      get
      {
        return new string[]
        {
          PatientsList_Access,
          Patients_Create,
          Patients_Edit,
          PatientChart_Access,

          Checkins_Access,
          Checkins_Create,
          Checkins_AccessAllMedics,
          Checkins_Edit,
          Checkins_Delete,

          MedicalRecords_Access,
          MedicalRecords_Create,
          MedicalRecords_Edit,
          MedicalRecords_Delete,
          MedicalRecords_AccessWhileInpatient,
          Diagnoses_AllowFreeTextEntry,
          BillableDrugs_AllowEditOfDosageAdminFreqency,
          NotBillableDrugs_AllowEditOfDosageAdminFreqency,

          PatientDocuments_Access,

          Laboratory_Access,
          Laboratory_Create,
          Laboratory_Edit,
          Laboratory_Delete,
          Laboratory_Edit_CompletedLabDocuments,
          Laboratory_Edit_Requests,

          Imaging_Access,
          Imaging_Create,
          Imaging_Edit,
          Imaging_Delete,
          Imaging_Edit_CompletedImaging,
          Imaging_Edit_Requests,

          NurseNotes_Access,
          NurseNotes_Create,
          NurseNotes_Edit,
          NurseNotes_Delete,

          Pharmacy_Access,
          Pharmacy_AccessBillableDrugs,
          Pharmacy_AccessPrepaid,
          Pharmacy_DispensePrepaid,
          Pharmacy_DispenseByReceipt,
          Pharmacy_DispenseByInvoice,

          Inpatients_Access,
          Inpatients_CreateAdmission,
          Inpatients_EditAdmissionDates,
          Inpatients_DeleteAdmission,

          Administration_CreateExternalMedics,
          BillableItems_AllowChanges,
          BillableItems_AllowOnlyBillingOfInStockItems,
          BillableItems_AllowLocationSelection,
          BillableItems_AllowCopayerSelection,
          BillableItems_AllowBuildInvoice,
          BillableItems_AllowEditingOfBuiltInvoice,
        };
      }
    }
    /// <summary>
    /// Two Communication keys, appended for every family ahead of the family-specific arrays.
    /// </summary>
    public static string[] PermissionsKeys_Communication
    {
      get
      {
        return new string[]
        {
          CommunicationModule_Access,
          CommunicationModule_SendQuickSMS,
        };
      }
    }
    /// <summary>
    /// Two Messaging keys, appended only for PatientManager, after the Medical keys.
    /// </summary>
    public static string[] PermissionsKeys_Messaging
    {
      get
      {
        return new string[]
        {
          MessagingModule_Access,
          MessagingModule_SendToChannel,
        };
      }
    }
    /// <summary>
    /// Builds the key list for one app family. The 13 common keys (7 Base, 4 Office, 2
    /// Communication) come first, then the family's own arrays. Example: CRM yields 13 + 30 = 43
    /// keys; PatientManager yields 13 + 30 + 51 + 2 = 96; VORG yields only the 13.
    /// </summary>
    public static string[] GetPermissionsKeys(AppFamily appFamily)
    {
      // Entries are appended without removing duplicates. None of the arrays share a constant, so
      // each key appears once in the result.
      var p = new System.Collections.Generic.List<string>();
      p.AddRange(PermissionsKeys_Base);
      p.AddRange(PermissionsKeys_Office);
      p.AddRange(PermissionsKeys_Communication);

      // The switch has no default branch, so an AppFamily value not named here falls through and
      // gets only the common keys.
      switch (appFamily)
      {
        case AppFamily.CRM:
          p.AddRange(PermissionsKeys_CRM);
          break;
        // PatientManager is the only family that receives the Medical and Messaging keys. It
        // appends the CRM keys itself rather than sharing the CRM branch.
        case AppFamily.PatientManager:
          p.AddRange(PermissionsKeys_CRM);
          p.AddRange(PermissionsKeys_Medical);
          p.AddRange(PermissionsKeys_Messaging);
          break;
        // VORG adds nothing beyond the common keys.
        case AppFamily.VORG:
          break;
      }

      // ToArray copies the list into a new array sized to its count.
      return p.ToArray();
    }
    /// <summary>
    /// Returns the key whose setting a dependent key takes its default from. Each of the six
    /// BillableItems keys maps to SalesModule_Invoices_Create. Any other key, null included,
    /// matches no case and yields string.Empty, so callers can test the result with
    /// string.IsNullOrEmpty.
    /// </summary>
    public static string GetDefaultPermissionKeyFromExistingPermissionKey(string groupPermissionKey)
    {
      switch (groupPermissionKey)
      {
        case BillableItems_AllowChanges:
        case BillableItems_AllowOnlyBillingOfInStockItems:
        case BillableItems_AllowLocationSelection:
        case BillableItems_AllowCopayerSelection:
        case BillableItems_AllowBuildInvoice:
        case BillableItems_AllowEditingOfBuiltInvoice:
          return SalesModule_Invoices_Create;
      }

      return string.Empty;
    }
    /// <summary>
    /// Works out the default level in three stages, and their order matters. Key-wide rules come
    /// first and ignore the group. Redirects come next and reuse the answer for a related key in
    /// the same group. The per-group table comes last. A key the table does not cover gets None,
    /// except in the Managers and Administrators tables, which default to Full even for a null key.
    /// </summary>
    public static PermissionValueUserLevel GetDefaultPermissionValueForGroup(string groupGuid, string groupPermissionKey)
    {
      // This check runs before any group lookup, so every group identifier gets Full for the
      // patient chart, even Guests or an unknown one. If it were moved below the group switch,
      // Users, Guests and any group not listing the key would get None.
      if (groupPermissionKey == PatientChart_Access)
      {
        return PermissionValueUserLevel.Full;
      }
      // This check also runs first, so Managers and Administrators get None here. Without it, the
      // default branch in their tables would return Full for this key.
      if (groupPermissionKey == SalesModule_AccessTodayTransactionsOnly)
      {
        return PermissionValueUserLevel.None;
      }

      // Keys in this switch have no table entries of their own; each copies the answer for another
      // key in the same group. No target key is itself a case here, so the recursion stops after
      // one extra call.
      switch (groupPermissionKey)
      {
        // Example: the Cashiers table lists neither key, so Patients_Edit resolves to
        // Patients_Create and then to None. Assistants, Front Desk and Medics list Patients_Create
        // and so get Full, as do Managers and Administrators through their default branch.
        case Patients_Edit:
          return GetDefaultPermissionValueForGroup(groupGuid, Patients_Create);
        case OutlookSync:
          return GetDefaultPermissionValueForGroup(groupGuid, ToolsModule_Access);
        // No group table lists AdministrationModule_Access, so only Managers and Administrators
        // get Full for creating external medics.
        case Administration_CreateExternalMedics:
          return GetDefaultPermissionValueForGroup(groupGuid, AdministrationModule_Access);
        // Help is Full for every group identifier, including Users, Guests and unknown ones,
        // because this returns before the group switch.
        case HelpModule_Access:
          return PermissionValueUserLevel.Full;
        // This is the same mapping that GetDefaultPermissionKeyFromExistingPermissionKey reports,
        // but the two lists are separate code, so a key added to one is not added to the other.
        // Cashiers and Financial list SalesModule_Invoices_Create and so get Full; Medics and
        // Front Desk get None.
        case BillableItems_AllowChanges:
        case BillableItems_AllowOnlyBillingOfInStockItems:
        case BillableItems_AllowLocationSelection:
        case BillableItems_AllowCopayerSelection:
        case BillableItems_AllowBuildInvoice:
        case BillableItems_AllowEditingOfBuiltInvoice:
          return GetDefaultPermissionValueForGroup(groupGuid, SalesModule_Invoices_Create);
        // Invoice field changes follow invoice creation. Example: a Cashier gets Full for changing
        // an invoice's unit price, because the Cashiers table lists SalesModule_Invoices_Create.
        case SalesModule_Invoices_Change_UnitPrice:
        case SalesModule_Invoices_Change_Discount:
        case SalesModule_Invoices_Change_Tax:
        case SalesModule_Invoices_Change_InvoiceNo:
        case SalesModule_Invoices_Change_InvoiceSeries:
          return GetDefaultPermissionValueForGroup(groupGuid, SalesModule_Invoices_Create);
        // Receipt field changes follow receipt creation instead, so invoices and receipts can
        // differ if a group lists only one of the two create keys. Cashiers and Financial list
        // both.
        case SalesModule_Receipts_Change_UnitPrice:
        case SalesModule_Receipts_Change_Discount:
        case SalesModule_Receipts_Change_Tax:
        case SalesModule_Receipts_Change_ReceiptNo:
        case SalesModule_Receipts_Change_ReceiptSeries:
          return GetDefaultPermissionValueForGroup(groupGuid, SalesModule_Receipts_Create);
      }

      // Inside each group's table, an unlisted key reaches break and then the final return, giving
      // None. A group identifier not named here also gets None.
      switch (groupGuid)
      {
        // Assistants get Full for the patient, check-in, medical record and inpatient keys, and
        // for creating lab and imaging work. They get None for editing or deleting lab and imaging
        // work, and for every Pharmacy and Sales key, because those are not listed.
        case AssistantsGroupGuid: //"Medical Assistants"
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Patients_Create:
            case Calendar_Access:
            case Calendar_Create:
            case Checkins_Access:
            case Checkins_AccessAllMedics:
            case Checkins_Create:
            case Checkins_Edit:
            case Checkins_Delete:
            case MedicalRecords_Access:
            case MedicalRecords_Create:
            case MedicalRecords_Edit:
            case MedicalRecords_Delete:
            case Diagnoses_AllowFreeTextEntry:
            case BillableDrugs_AllowEditOfDosageAdminFreqency:
            case NotBillableDrugs_AllowEditOfDosageAdminFreqency:
            case PatientDocuments_Access:
            case Laboratory_Access:
            case Laboratory_Create:
            case Imaging_Access:
            case Imaging_Create:
            case Inpatients_Access:
            case Inpatients_CreateAdmission:
            case Inpatients_EditAdmissionDates:
            case Inpatients_DeleteAdmission:
            case OfficeModule_Access:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
              return PermissionValueUserLevel.Full;
            // These explicit None returns give the same result as leaving the keys out, since
            // unlisted keys fall through to None.
            case NurseNotes_Access:
            case NurseNotes_Create:
              return PermissionValueUserLevel.None;
          }
          break;
        // Nurses get Full for nurse notes, inpatients, calendar, office access and the patient
        // list. Medical records, including MedicalRecords_AccessWhileInpatient, and patient
        // documents are returned as None explicitly.
        case NursesGroupGuid: //Nurses
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Calendar_Access:
              return PermissionValueUserLevel.Full;
            case MedicalRecords_Access:
            case MedicalRecords_Edit:
            case MedicalRecords_Delete:
            case MedicalRecords_AccessWhileInpatient:
            case PatientDocuments_Access:
              return PermissionValueUserLevel.None;
            case NurseNotes_Access:
            case NurseNotes_Create:
            case Inpatients_Access:
            case OfficeModule_Access:
              return PermissionValueUserLevel.Full;
          }
          break;
        // Cashiers get the Sales access, dashboard, create, edit and delete keys for invoices,
        // receipts and payments. The Change keys reach them only through the redirects above.
        case CashiersGroupGuid: //"Cashiers"
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Calendar_Access:
            case Calendar_Create:
            case OfficeModule_Access:
            case SalesModule_Access:
            case SalesModule_Create:
            case SalesModule_AccessDashboard:
            case SalesModule_Invoices_Create:
            case SalesModule_Invoices_Edit:
            case SalesModule_Invoices_Delete:
            case SalesModule_Receipts_Create:
            case SalesModule_Receipts_Edit:
            case SalesModule_Receipts_Delete:
            case SalesModule_Payments_Create:
            case SalesModule_Payments_Edit:
            case SalesModule_Payments_Delete:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
              return PermissionValueUserLevel.Full;
          }
          break;
        // Financial repeats every Cashiers entry and adds Copayers, Purchases, Company, Banking
        // and Reports access.
        case FinancialGroupGuid: //"Financial / Accounting"
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Calendar_Access:
            case Calendar_Create:
            case OfficeModule_Access:
            case SalesModule_Access:
            case SalesModule_Create:
            case SalesModule_AccessDashboard:
            case SalesModule_Invoices_Create:
            case SalesModule_Invoices_Edit:
            case SalesModule_Invoices_Delete:
            case SalesModule_Receipts_Create:
            case SalesModule_Receipts_Edit:
            case SalesModule_Receipts_Delete:
            case SalesModule_Payments_Create:
            case SalesModule_Payments_Edit:
            case SalesModule_Payments_Delete:
            case SalesModule_Copayers_Create:
            case PurchasesModule_Access:
            case PurchasesModule_Create:
            case CompanyModule_Access:
            case CompanyModule_Recipes:
            case CompanyModule_BOMs:
            case BankingModule_Access:
            case ReportsModule_Access:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
              return PermissionValueUserLevel.Full;
          }
          break;
        // Front Desk shares the Assistants' patient, calendar and check-in entries and adds Quick
        // SMS sending. It gets no medical record, lab or imaging keys.
        case FrontDeskGroupGuid: //"Front Desk / Receptionist"
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Patients_Create:
            case Calendar_Access:
            case Calendar_Create:
            case Checkins_Access:
            case Checkins_AccessAllMedics:
            case Checkins_Create:
            case Checkins_Edit:
            case Checkins_Delete:
            case OfficeModule_Access:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
            case CommunicationModule_SendQuickSMS:
              return PermissionValueUserLevel.Full;
          }
          break;
        // The Lab and Imaging tables mirror each other. Each gets all six keys of its own area
        // plus the patient list, calendar, office, report template and messaging keys.
        case LaboratoryGroupGuid: //"Lab Technician"
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Calendar_Access:
            case Calendar_Create:
            case Laboratory_Access:
            case Laboratory_Create:
            case Laboratory_Delete:
            case Laboratory_Edit:
            case Laboratory_Edit_Requests:
            case Laboratory_Edit_CompletedLabDocuments:
            case OfficeModule_Access:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
            case MessagingModule_Access:
            case MessagingModule_SendToChannel:
              return PermissionValueUserLevel.Full;
          }
          break;
        case ImagingGroupGuid: //"Imaging Techician"
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Calendar_Access:
            case Calendar_Create:
            case Imaging_Access:
            case Imaging_Create:
            case Imaging_Delete:
            case Imaging_Edit_CompletedImaging:
            case Imaging_Edit:
            case Imaging_Edit_Requests:
            case OfficeModule_Access:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
            case MessagingModule_Access:
            case MessagingModule_SendToChannel:
              return PermissionValueUserLevel.Full;
          }
          break;
        // Every path in this table returns, so no break follows it. Managers get Full for any key
        // except the two nurse-notes keys, and that includes keys no other table names.
        case ManagersGroupGuid: //"General Managers"
          switch (groupPermissionKey)
          {
            case NurseNotes_Access:
            case NurseNotes_Create:
              return PermissionValueUserLevel.None;
            default:
              return PermissionValueUserLevel.Full;
          }
        // Medics get the broadest clinical set. Nurse notes, all three dispensing keys and
        // MedicalRecords_AccessWhileInpatient are denied explicitly. Sales, Purchases, and lab or
        // imaging editing are unlisted, so they also give None.
        case MedicsGroupGuid: //"Medical Staff"
          switch (groupPermissionKey)
          {
            case PatientsList_Access:
            case Patients_Create:
            case Calendar_Access:
            case Calendar_Create:
            case Checkins_Access:
            case Checkins_AccessAllMedics:
            case Checkins_Create:
            case Checkins_Edit:
            case Checkins_Delete:
            case MedicalRecords_Access:
            case MedicalRecords_Create:
            case MedicalRecords_Edit:
            case MedicalRecords_Delete:
            case Diagnoses_AllowFreeTextEntry:
            case BillableDrugs_AllowEditOfDosageAdminFreqency:
            case NotBillableDrugs_AllowEditOfDosageAdminFreqency:
            case PatientDocuments_Access:
            case Laboratory_Access:
            case Laboratory_Create:
            case Imaging_Access:
            case Imaging_Create:
            case Pharmacy_Access:
            case Pharmacy_AccessBillableDrugs:
            case Pharmacy_AccessPrepaid:
            case Inpatients_Access:
            case Inpatients_CreateAdmission:
            case Inpatients_EditAdmissionDates:
            case Inpatients_DeleteAdmission:
            case OfficeModule_Access:
            case TouchApp_Access:
            case ReportsModule_Access:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
            case CommunicationModule_SendQuickSMS:
            case MessagingModule_Access:
            case MessagingModule_SendToChannel:
              return PermissionValueUserLevel.Full;
            case MedicalRecords_AccessWhileInpatient:
            case NurseNotes_Access:
            case NurseNotes_Create:
            case Pharmacy_DispensePrepaid:
            case Pharmacy_DispenseByReceipt:
            case Pharmacy_DispenseByInvoice:
              return PermissionValueUserLevel.None;
          }
          break;
        // Pharmacists get only the six Pharmacy keys here, plus the key-wide Full for the patient
        // chart and Help. The patient list and office access are not listed for them.
        case PharmacistsGroupGuid: //"Pharmacist"
          switch (groupPermissionKey)
          {
            case Pharmacy_Access:
            case Pharmacy_AccessBillableDrugs:
            case Pharmacy_AccessPrepaid:
            case Pharmacy_DispensePrepaid:
            case Pharmacy_DispenseByReceipt:
            case Pharmacy_DispenseByInvoice:
              return PermissionValueUserLevel.Full;
          }
          break;
        // Purchases officers get the purchasing, reports, report template, calendar and office
        // keys. The patient list is not among them.
        case PurchasesGroupGuid: //"Purchases Officer"
          switch (groupPermissionKey)
          {
            case Calendar_Access:
            case Calendar_Create:
            case OfficeModule_Access:
            case PurchasesModule_Access:
            case PurchasesModule_Create:
            case ReportsModule_Access:
            case Administration_AddReportTemplates:
            case Administration_EditReportTemplates:
              return PermissionValueUserLevel.Full;
          }
          break;
        // Only this table lists CommunicationModule_Access. Apart from Managers and Administrators
        // through their default branch, every other group gets None for it.
        case MarketingGroupGuid: //"Communications Officer"
          switch (groupPermissionKey)
          {
            case CommunicationModule_Access:
            case CommunicationModule_SendQuickSMS:
              return PermissionValueUserLevel.Full;
          }
          break;
        // Administrators use the same rule as Managers: Full for any key except the two
        // nurse-notes keys.
        case AdministratorsGroupGuid: //"Administrators"
          switch (groupPermissionKey)
          {
            case NurseNotes_Access:
            case NurseNotes_Create:
              return PermissionValueUserLevel.None;
            default:
              return PermissionValueUserLevel.Full;
          }
        // Users and Guests return None outright, so only the key-wide rules above, for the patient
        // chart and Help, give them Full.
        case UsersGroupGuid: //"Users"
          return PermissionValueUserLevel.None;
        case GuestsGroupGuid: //"Guests"
          return PermissionValueUserLevel.None;
      }

      // This return is reached by any group identifier the switch does not name and by any key
      // that a listed group's table leaves out.
      return PermissionValueUserLevel.None;
    }
  }
}
