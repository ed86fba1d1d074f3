/*
 * Groups the Pool Manager's help file settings, a three-way comparison enum, a button caption and
 * the dialog and error texts as nested static classes, so callers use one name instead of
 * repeating string literals. The help settings are static fields that can be reassigned at run
 * time, while the texts are constants fixed at compile time.
 */
using System;

namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// Helper class defines constants used in the PoolManager tier.
    /// </summary>
    public static class PooManagerConstants
    {
                /// <summary>
        /// Constants used for Help
        /// </summary>
        public static class Help
        {
            /// <summary>
            /// Static field rather than const, so it is read at run time and any code can reassign
            /// it.
            /// </summary>
            public static String HelpFileName = "PoolManager.chm";
            /// <summary>
            /// Holds the same file name as HelpFileName, but as a separate field.
            /// </summary>
            public static String HelpNavigator = "PoolManager.chm";
            /// <summary>
            /// Contains spaces and an ampersand, so code that builds a path or command line from it
            /// must keep the name whole.
            /// </summary>
            public static String HelpFileFolder = "Q-Cards & Help Fields";
        }


        /// <summary>
        /// Explicit values 0, 1 and 2 fix each member's integer, so casts and stored numbers still
        /// map to the same member if the members are reordered.
        /// </summary>
        public enum GreaterOrLesser
        {
            Greater = 0,
            Lesser = 1,
            /// <summary>
            /// default(GreaterOrLesser) is Greater, not None, because Greater has the value 0.
            /// </summary>
            None = 2
        }

        public static class ButtonCaptions
        {
            /// <summary>
            /// Const, so its text is compiled into each calling assembly, and changing it means
            /// rebuilding those callers.
            /// </summary>
            public const String ShowCancelledCaption = "Show Cancelled";
        }
      
        /// <summary>
        /// Constants with user messages
        /// </summary>
        public static class DialogMessages
        {
            /// <summary>
            /// Heading texts come first, up to TitleFinalizePoolRun; message texts follow, with
            /// HelpFileHeading placed among them.
            /// </summary>
            public const String ConfirmMessageHeading = "Confirm";
            /// <summary>
            /// Ends with a space, so text appended after it stays a separate word.
            /// </summary>
            public const String FinalizeMessageHeading = "Fianlize pool run for ";
            public const String WarningMessageHeading = "Warning";
            public const String ErrorMessageHeading = "Error";
            public const String SuccessMessageHeading = "Success";
            public const String ContinueMessageHeading = "Continue";

            public const String WithholdingHeading = "Withholding";
            public const String ManagementFeesHeading = "Managementfee";
            public const String StartDateHeading = "Date error";
            public const String RemoveHeadfixturesHeading = "Remove vessel(s)";
            public const String ResultHeading = "Result";
            public const String SaveHeading = "Save";
            public const String RemovePoolBreaksHeading = "Remove pool break(s)";
                
            public const String TitleOverwritePoolRun = "Confirm Pool Run overwrite";
            public const String TitleFinalizePoolRun = "Confirm Pool Run finalize";            

            public const String PoolRunDateMayNotBeEarlierThanPoolStartDate = "Pool run date may not be earlier than pool start date.";
            public const String PoolHasNoHeadfixtures = "Pool does not contain any headfixtures"; 
            public const String PoolRunAllreadyFinalized = "Cannot finalize this Pool Run: Pool Run is already finalized";
            public const String PoolRunNotOfficial = "Cannot finalize this Pool Run: Pool Run is not an official pool run";
            public const String PoolRunEarlierThanLastFinalized = "Pool Run Date may not be earlier than the last finalized date.";
            public const String NoValidPool = "Pool could not be loaded. Invalid ID.";
            public const String PoolIsCancelled = "Cannot perform action on a cancelled Pool.";

            public const String AboutToOverwritePoolRun = "About to overwrite previous Pool Run.";
            public const String AboutToFinalizePoolRun = "About to finalize Pool Run. Note: Official and Unofficial Pool Runs will be removed.";
            public const String FinalizePoolRunSuccessfull = "Current Run finalized successfully.";
            public const String PoolRunWasSuccessfull = "Pool Run completed successfully.";
            public const String NoPoolRunSelected = "No Pool Run selected.";
            public const String NoPoolSelected = "No Pool selected.";
            public const String OkToContinue = "OK to continue.";
            /// <summary>
            /// Unlike OkToContinue, this text names Yes, so it fits a yes/no prompt rather than an
            /// OK prompt.
            /// </summary>
            public const String YesNoToContinue = "Yes to continue.";
            public const String ValuesNotSaved = "Value not saved";
            public const String ValuesSavedSucessfully = "Values saved sucessfully.";
            public const String AreYouSureToContinueWithSave = "Are you sure to continue with save?";
            public const String ChangesWillBeLostContinue = "Close without saving changes?";
            public const String CancelChanges = "Are you sure you want to cancel and discard changes?";
            public const String DiscardChangesSave = "Changes made will be discarded, do you want to save?";
            public const String SaveChangesBeforeFinalize = "Save changes before finalization?";
            public const String MandatoryFieldsNotFilled = "Some mandatory fields are not filled in.";
            public const String HelpFileHeading = "Help file";
            /// <summary>
            /// States the allowed range of 0 to 100, so any range check must agree with this text.
            /// </summary>
            public const String WithholdingPercentageValueShouldBeBeween0And100 = "Withholding percentage value should be between 0 and 100";
            public const String ManagementFeesLessThan0 = "Management fee can not be less than 0";
            public const String StartDateCanNotBeGreaterThanEndDate = "Start date can not be greater than end date";
            /// <summary>
            /// Plural and singular forms, for removing several selected vessels or only the current
            /// one.
            /// </summary>
            public const String RemoveHeadfixtures = "Are you sure, you want to remove the selected vessels?";
            public const String RemoveHeadfixture = "Are you sure, you want to remove the current vessel?";
            public const String NothingToSave = "Nothing to save";
            public const String CheckInCheckOutDateAreSame = "Check In and Check Out dates are same";
            public const String RemovePoolBreaks = "Are you sure, you want to remove the selected pool break(s)?";

        }

        /// <summary>
        /// Constants with error messages
        /// </summary>
        public static class ErrorMessages
        {
            /// <summary>
            /// Error texts are kept apart from the dialog texts above; several state rules the pool
            /// data must keep, such as unique names.
            /// </summary>
            public const String PoolNameAlreadyExists = "Pool Name already exists. Pool name must be unique.";
            public const String ProfitCenterMayNotBeAlteredIfHeadfixtureExists = "Head fixtures exist for this pool. The Profit center may not be altered";
            public const String ProfitCenterMayNotBeAlteredIfPoolRunsExists = "Pool Runs exist for this pool. The Profit center may not be altered";
            public const String SearchStringMustStartWithOperator = "Search string must start with an operator.";
            public const String InvalidSearchString = "Invalid search string.";
            public const String ReportNotFound = "Report file not found";
            /// <summary>
            /// This text and the next both end with a space, so the failure text appended after
            /// them stays separate.
            /// </summary>
            public const String HeadfixtureSearchFailedWith = "Head fixture search failed with ";
            public const String HeadfixtureBreakSearchFailedWith = "Pool Break search failed with ";
            public const String HelpFileNotFound = "Help file not found.";
            /// <summary>
            /// Pairs with PoolRunEarlierThanLastFinalized: both forbid dates before the last
            /// finalized run, one for the pool end date and one for the run date.
            /// </summary>
            public const String PoolEndDateMayNotBeEarlierThanLastFinalizedRunDate = "Pool end date may not be earlier than last finalized date.";
            public const String PoolManagerNotEnabled = "The Pool Manager has not been enabled";
        }
    }
}
