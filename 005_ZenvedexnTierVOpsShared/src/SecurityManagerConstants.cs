/*
 * Collects the security manager's fixed text and names: help file names, error messages, data
 * lookup keys, dialog headings and prompts, and a byte-backed enum of resolved permission states.
 * Many prompts are String.Format templates whose placeholders must be filled in index order. The
 * one method here formats two raw permission bytes into an error line.
 */
using System;
using Zenvedex.nTier.Framework.Shared;
namespace Zenvedex.nTier.VOps.Shared
{
    public static class SecurityManagerConstants
    {
        /// <summary>
        /// These three are static fields rather than const. Their values are read at run time and
        /// can be reassigned, and they cannot be used where a compile-time constant is needed.
        /// </summary>
        public static string HelpFileName = "Securitymanager.chm";
        public static string HelpNavigator = "Securitymanager.html";
        public static string HelpFileFolder = "Q-Cards & Help Fields";

        public static class ErrorMessages
        {
            public const string DeletingRoleHeader = "You cannot delete the role header, please delete the Role itself";
            public const string PasswordRequiredForAuthenticationTypeChange = "Need to provide a new password in order to change authentication type";
            public const string OperationNotSupportedForAuthenticationType = "This operation is not supported for the authentication type";
            public const string CannotAddLoginUserWithSQLAuthenticationIfNotDBO = "Cannot add a LoginUser with SQL authentication if running as non-DBO user.";
            public const string NeedAtLeastOneLoginDepartment = "Need at least one login department.";
            public const string DuplicateURPCsNotSet = "Must indicate whether or not to keep User / Profit Centre assignments";
            /// <summary>
            /// Inside this literal, "\\" is one backslash, so the example shows as DOMAIN1\John.
            /// </summary>
            public const string InvalidWindowsSQLLoginName = "Invalid Windows (via SQL) login domain name; it must consist of domain controller and login name e.g. DOMAIN1\\John";
            public const string InvalidPureWindowsLoginName = "Invalid Pure windows login name; no domain controller must be specified.";
            public const string ErrorCreateGroup = "Error occured while creating the group.";
            public const string ErrorUpdateGroup = "Error occured while updating the group.";
            public const string ErrorDeleteGroup = "Error occured while deleting the group.";
            public const string ErrorDuplicateGroup = "Error occured while duplicating the group.";
            public const string ErrorEditGroupUsers = "Error occured while editing the group users.";
            public const string UnKnownErrorMessage = "An error occured during group operation.";
            public const string ErrorLoadingGroupDetails = "Error occured while loading the group details.";
            public const string ErrorLoadingGroupUsers = "Error occured while loading the group users.";
            public const string ErrorAddingGroupUser = "Error occured while adding the user to group.";
            public const string ErrorRemovingGroupUser = "Error occured while removing the user from group.";
            public const string ReferenceErrorDeleteGroup = "Cannot delete the selected group which is in use.";
            /// <summary>
            /// Takes raw bytes, not ResolvedPermissionTypes, so the message shows numbers. For
            /// example (2, 1) gives "The resolved permission combination of 2 and 1 is invalid".
            /// </summary>
            public static string InvalidResolvedPermissionCombination(byte value1, byte value2)
            {
                return String.Format("The resolved permission combination of {0} and {1} is invalid",value1, value2);
            }
        }
        
        /// <summary>
        /// Key names matched against named entries in data tables. Each must equal the name used by
        /// the data it looks up.
        /// </summary>
        public static class DataTableLookups
        {
            public const string ResolvedInsert = "ResolvedInsert";
            public const string ResolvedView = "ResolvedView";
            public const string ResolvedModify = "ResolvedModify";
            public const string ResolvedDelete = "ResolvedDelete";
            public const string ResolvedExec = "ResolvedExec";
            public const string PermissionID = "PermissionID";
            public const string ProfitCentreID = "ProfitCentreID";
            public const string PersonID = "PersonID";
            public const string UserPermission = "UserPermission";
        }

        public static class DialogMessages
        {
            public const string ConfirmMessageHeading = "Confirm";
            public const string WarningMessageHeading = "Warning";
            public const string ErrorMessageHeading = "Error";
            public const string SuccessMessageHeading = "Success";
            public const string ContinueMessageHeading = "Continue";
            public const string ResultHeading = "Result";
            public const string SaveHeading = "Save";
            public const string CloseHeading = "Close";
            public const string Cancelling = "Cancelling";
            public const string Select = "Select";
            public const string RemoveSingleRolePermissionsHeading = "Remove Role Permission";
            public const string RemoveMultipleRolePermissionsHeading = "Remove Role Permissions";
            public const string RemoveSingleUserProfitCenterHeading = "Remove User Profit Centre";
            public const string RemoveMultipleUserProfitCenterHeading = "Remove User Profit Centres";
            public const string DeleteRoleHeading = "Delete Role";
            public const string RemoveRoleUserHeading = "Remove role user(s)";
            public const string DeleteLoginUserHeading = "Delete user";
            public const string ReactivateLoginUserHeading = "Re-Activate user";
            public const string HelpFileHeading = "Help file";
            public const string LoginNameHeading = "Login name";
            public const string UserCodeHeading = "User code";
            public const string PasswordMismatchHeading = "Password mismatch";
            public const string RemoveUnassignedPermissionsHeading = "Unassigned permissions";
            public const string RebuildPermissionsHeading = "Rebuild permissions";
            public const string Initializing = "Initializing";
            public const string DeleteGroupHeading = "Delete Group";
            public const string REFERENCE = "REFERENCE";
            public const string SessionExpired = "Session Expired";
            /// <summary>
            /// The "\n\n" puts a blank line between the two sentences.
            /// </summary>
            public const string MessageSessionExpired = "Your session has expired. Application will close now.\n\nPlease restart the application.";

            public const string OkToContinue = "OK to continue.";
            public const string YesNoToContinue = "Yes to continue.";
            public const string ValuesNotSaved = "Value not saved.";
            public const string ValuesSavedSucessfully = "Values saved sucessfully.";
            public const string AreYouSureToContinueWithSave = "Are you sure you want to continue with the save?";
            public const string ChangesWillBeLostContinue = "Close without saving changes?";
            public const string CancelChanges = "Are you sure you want to cancel the changes?";
            public const string DiscardChangesSave = "All the changes will be discarded. Do you want to save?";
            public const string MandatoryFieldsNotFilled = "Mandatory fields must be filled in.";
            public const string RemoveSingleRolePermission = "Are you sure you want to delete '{0}'?";
            public const string RemoveMultipleRolePermissions = "Are you sure you want to delete the selected Permissions?";
            /// <summary>
            /// The placeholders are out of order: Format(this, "A", "B") produces "Are you sure you
            /// want to delete 'B' for 'A'?". The second argument is the item deleted.
            /// </summary>
            public const string RemoveSingleUserProfitCenter = "Are you sure you want to delete '{1}' for '{0}'?";
            public const string RemoveMultipleUserProfitCenter = "Are you sure you want to delete the selected users' Profit Centres?";
            public const string NothingToSave = "Nothing to save.";
            public const string DeleteRole = "Are you sure you want to delete '{0}'?";
            public const string RoleNameAlreadyExists = "Role name already exists.";
            public const string DeleteLoginUser = "Are you sure you want to delete '{0}'?";
            public const string ReactivateLoginUser = "Are you sure you want to Re-Activate '{0}'?";
            public const string HelpFileNotFound = "Help file not found.";
            public const string LoginNameAlreadyExists = "Login name already exists.";
            public const string UserCodeAlreadyExists = "User code already exists.";
            public const string DepartmentsNotSelected = "At least one department must be selected.";
            public const string PasswordsDoNotMatch = "Passwords do not match.";
            public const string RemoveUnassignedPermissions = "Permissions that are unassigned will be removed, continue?";
            public const string PermissionsUptoDate = "All the users' permissions are up to date.";
            public const string OperationCancelled = "Operation cancelled.";
            public const string OperationCompletedSuccessfully = "Operation completed successfully.";
            /// <summary>
            /// Format(this, 3, 10) gives "Processing user 3 of 10".
            /// </summary>
            public const string ProcessingUser = "Processing user {0} of {1}";
            /// <summary>
            /// Format(this, 45) gives "45% completed."; the literal "%" follows the placeholder.
            /// </summary>
            public const string CompletionStatus = "{0}% completed.";
            public const string DeletedUserCanNotBeSelectedForPermissionRebuildig = "Deleted user can not be selected for rebuilding permissions.";
            public const string OperationCancelledOutOfDatePermissions = "Operation cancelled. Please note that some Users' permissions are out of date.";
            public const string ViewPermissionRequired = "You require at least 'View' access on either the 'User Management' or 'Role Management' permissions.";
            public const string DeleteGroup = "Are you sure you want to delete '{0}'?";
            public const string GroupNameAlreadyExists = "Group name already exists.";
            public const string RemoveGroupUser = "Are you sure you want to delete '{0}'?";
            public const string RemoveGroupUsers = "Are you sure you want to delete the selected users from the group?";
            /// <summary>
            /// The "&amp;" is part of the stored text. Where a Windows menu or button caption shows
            /// it, it marks the next letter as the access key instead of showing as a character.
            /// </summary>
            public const string EnableFiltering = "Enable &Filtering";
            public const string DisableFiltering = "Disable &Filtering";
            public const string MarqueeMessageAddUsersToGroup = "Adding user {0} of {1} to group.";
            public const string NewGroup = "New Group";
            /// <summary>
            /// Has no placeholder and ends with a space, so the group name is appended by
            /// concatenation. EditGroupUsers below uses {0} instead.
            /// </summary>
            public const string EditGroup = "Edit Group: ";
            public const string DuplicateGroup = "Duplicate Group: ";
            /// <summary>
            /// Builds a duplicate's default name: Format(this, "Ops") gives "Ops Duplicate".
            /// </summary>
            public const string DuplicateGroupNamePostfixString = "{0} Duplicate";
            public const string EditGroupUsers = "Edit Group Users: {0}";
            public const string UniqueKey = "UNIQUE KEY";
        }

        public static class Enums
        {
            /// <summary>
            /// Stored as a byte to match the byte arguments of
            /// InvalidResolvedPermissionCombination. UnAssigned is 0, the enum's default value, so
            /// an unset field reads as UnAssigned.
            /// </summary>
            public enum ResolvedPermissionTypes : byte
            {
                UnAssigned = 0,
                Deny = 1,
                Allow = 2
            }
        }
    }
}
