/*
 * Checks the permission tables: which keys each application family gets, the default value a group
 * has for a key, how derived keys take the default of their base key, and how the user-level and
 * group-level managers answer for keys they do not hold.
 */
using System;
using BrireVel.Common;
using Xunit;
using P = BrireVel.Common.PermissionConstants;

namespace BrireVel.Tests.Common
{
    public class PermissionTests
    {
        [Fact]
        public void GetPermissionsKeys_AddsTheListsOfEachFamily()
        {
            string[] vorg = P.GetPermissionsKeys(AppFamily.VORG);
            string[] crm = P.GetPermissionsKeys(AppFamily.CRM);
            string[] pm = P.GetPermissionsKeys(AppFamily.PatientManager);

            // The family's list is the three lists joined with nothing dropped, so its length is
            // exactly their sum.
            Assert.Equal(P.PermissionsKeys_Base.Length + P.PermissionsKeys_Office.Length + P.PermissionsKeys_Communication.Length, vorg.Length);
            Assert.Equal(P.ReportsModule_Access, vorg[0]);
            Assert.Contains(P.SalesModule_Access, crm);
            Assert.DoesNotContain(P.Patients_Create, crm);
            Assert.Contains(P.Patients_Create, pm);
            Assert.Contains(P.MessagingModule_SendToChannel, pm);
        }

        [Fact]
        public void GroupDefaults_KeyRulesComeBeforeTheGroupLists()
        {
            // Rules for single keys win over the group lists: one key is granted to guests,
            // another to every group including an unknown one, and some keys are denied even to
            // managers or administrators.
            Assert.Equal(PermissionValueUserLevel.Full, P.GetDefaultPermissionValueForGroup(P.GuestsGroupGuid, P.PatientChart_Access));
            Assert.Equal(PermissionValueUserLevel.Full, P.GetDefaultPermissionValueForGroup("unknown", P.HelpModule_Access));
            Assert.Equal(PermissionValueUserLevel.None, P.GetDefaultPermissionValueForGroup(P.ManagersGroupGuid, P.SalesModule_AccessTodayTransactionsOnly));
            Assert.Equal(PermissionValueUserLevel.Full, P.GetDefaultPermissionValueForGroup(P.AdministratorsGroupGuid, P.Laboratory_Edit));
            Assert.Equal(PermissionValueUserLevel.None, P.GetDefaultPermissionValueForGroup(P.AdministratorsGroupGuid, P.NurseNotes_Access));
            Assert.Equal(PermissionValueUserLevel.None, P.GetDefaultPermissionValueForGroup(P.UsersGroupGuid, P.Calendar_Access));
        }

        [Fact]
        public void GroupDefaults_DerivedKeysFollowTheirBaseKey()
        {
            Assert.Equal(PermissionValueUserLevel.Full, P.GetDefaultPermissionValueForGroup(P.CashiersGroupGuid, P.SalesModule_Invoices_Change_Discount));
            Assert.Equal(PermissionValueUserLevel.None, P.GetDefaultPermissionValueForGroup(P.NursesGroupGuid, P.Patients_Edit));
            // A derived key that has a base key, as found by
            // GetDefaultPermissionKeyFromExistingPermissionKey, gets the same default as that
            // base; a key without one maps to an empty string.
            Assert.Equal(P.GetDefaultPermissionValueForGroup(P.CashiersGroupGuid, P.SalesModule_Invoices_Create),
                P.GetDefaultPermissionValueForGroup(P.CashiersGroupGuid, P.BillableItems_AllowBuildInvoice));
            Assert.Equal(P.SalesModule_Invoices_Create, P.GetDefaultPermissionKeyFromExistingPermissionKey(P.BillableItems_AllowChanges));
            Assert.Equal(string.Empty, P.GetDefaultPermissionKeyFromExistingPermissionKey(P.Patients_Edit));
        }

        [Fact]
        public void UserLevelManager_MissingKeysGiveZeroAndNoName()
        {
            PermissionsManagerUserLevel manager = new PermissionsManagerUserLevel();
            manager.AddPermission(new PermissionUserLevel((int)PermissionKeyUserLevel.PM_Billing, 1, "Billing"));
            // Adding a permission whose key is already present replaces the earlier one, so the
            // value and name come from the second call.
            manager.AddPermission(new PermissionUserLevel((int)PermissionKeyUserLevel.PM_Billing, 2, "Billing again"));

            Assert.Equal(2, manager.GetPermissionValue(PermissionKeyUserLevel.PM_Billing));
            Assert.Equal("Billing again", manager.GetPermissionName(2));
            // A key the user-level manager does not hold reads as value 0 and an empty name.
            Assert.Equal(0, manager.GetPermissionValue(PermissionKeyUserLevel.COMMON_Tools));
            Assert.Equal(string.Empty, manager.GetPermissionName(PermissionKeyUserLevel.COMMON_Tools));
        }

        [Fact]
        public void GroupLevelManager_MissingKeysGiveOne()
        {
            PermissionsManagerGroupLevel manager = new PermissionsManagerGroupLevel();
            manager.AddPermission(new PermissionGroupLevel(P.Calendar_Access, 0));

            Assert.Equal(0, manager.GetPermissionValue(P.Calendar_Access));
            // GetPermission hands back the same stored object on every call.
            Assert.Same(manager.GetPermission(P.Calendar_Access), manager.GetPermission(P.Calendar_Access));
            // The group-level manager reads a missing key as 1, yet HasPermission is false for it
            // and true for the stored key whose value is 0, so HasPermission reports whether a key
            // is present, not its value.
            Assert.Equal(1, manager.GetPermissionValue(P.Calendar_Create));
            Assert.True(manager.HasPermission(P.Calendar_Access));
            Assert.False(manager.HasPermission(P.Calendar_Create));
        }
    }
}
