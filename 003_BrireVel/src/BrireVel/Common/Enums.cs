/*
 * Enumerations for application families, credit card types, user permission keys and levels, and
 * character-set masks. CreditCardType and ValidCharacterSet are flag sets, so several members
 * combine into one value and are tested with bitwise operations.
 */
using System;

namespace BrireVel.Common
{
    public enum AppFamily
    {
        VORG = 0,
        CRM = 1,
        PatientManager = 2,
        none = -1
    }

    [Flags]
    public enum CreditCardType
    {
        Unknown = 0,
        MasterCard = 1,
        Visa = 2,
        Discover = 4,
        AmericanExpress = 8,
        CarteBlanche = 16,
        DinersClub = 32,
        /// <summary>
        /// Common is MasterCard|Visa (1+2=3), Major adds AmericanExpress (3+8=11), and Any covers
        /// all six card bits (1+2+4+8+16+32=63).
        /// </summary>
        Common = 3,
        Major = 11,
        Any = 63
    }

    public enum PermissionKeyUserLevel
    {
        PM_MedicalRecords = 1,
        PM_Billing = 2,
        COMMON_CreateInCalendarTasksCheckins = 3,
        COMMON_CreateInContactsPatients = 4,
        PM_CreateInMedicalRecords = 5,
        ERP_CreateInERP = 6,
        COMMON_Reports = 7,
        COMMON_Tools = 8,
        COMMON_Administration = 9,
        PM_AccessDocuments = 10
    }

    public enum PermissionValueUserLevel
    {
        /// <summary>
        /// Full is 0, so an unassigned PermissionValueUserLevel field defaults to Full.
        /// </summary>
        Full = 0,
        None = 1
    }

    [Flags]
    public enum ValidCharacterSet
    {
        None = 0,
        Numeric = 1,
        Lowercase = 2,
        Uppercase = 4,
        SafePunctuation = 8,
        Punctuation = 16,
        Any = 32,
        Space = 15728704,
        Tab = 15728768,
        CarriageReturn = 15728896,
        LineFeed = 15729152,
        Null = 1024,
        Hyphen = 15730688,
        Underscore = 15732736,
        Period = 15736832,
        At = 15745024,
        Currency = 32768,
        /// <summary>
        /// Combined sets are mark_Combo plus their parts: AlphaNumeric is 251658240 + 7 (Numeric,
        /// Lowercase, Uppercase) and Alpha is 251658240 + 6; single characters such as Space are
        /// mark_SingleCharacter plus one bit (15728640 + 64).
        /// </summary>
        mark_Combo = 251658240,
        mark_SingleCharacter = 15728640,
        All = 251659296,
        Alpha = 251658246,
        LinearWhitespace = 267387072,
        Whitespace = 267387840,
        AltWhitespace = 267393024,
        AlphaNumeric = 251658247,
        Username = 267417607,
        Password = 251658272,
        Email = 267417606,
        XmlName = 267393031,
        Url = 251658255
    }
}
