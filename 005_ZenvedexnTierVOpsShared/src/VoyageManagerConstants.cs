/*
 * Gathers Voyage Manager texts in two nested static classes: dialog texts, including a title
 * format string, and error, confirmation and status messages for bunker liftings, suppliers,
 * specifications, viscosities, remarks and sessions. All texts are constants, so they are compiled
 * into each caller. Several lifting messages repeat the text of an earlier constant under a second
 * name.
 */
using System;

namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// Helper class defines constants used in the VoyageManager tiers.
    /// </summary>
    public class VoyageManagerConstants
    {

        /// <summary>
        /// This public empty constructor lets instances be created, though every member is a nested
        /// static class reached through the type name.
        /// </summary>
        public VoyageManagerConstants()
        {
        }

        /// <summary>
        /// Constants with user messages
        /// </summary>
        public static class DialogMessages
        {
            /// <summary>
            /// Same text as the pool ConfirmMessageHeading, but kept as a separate constant.
            /// </summary>
            public const String Confirm = "Confirm";            
            /// <summary>
            /// Composite format with three placeholders, so string.Format needs three arguments;
            /// for example, A, B and 7 give "Edit A: B Voyage 7", and fewer arguments throw
            /// FormatException.
            /// </summary>
            public const String TitleFormat = "Edit {0}: {1} Voyage {2}";
        }

        /// <summary>
        /// Constants with error messages
        /// </summary>
        public static class ErrorMessages
        {
            /// <summary>
            /// Error texts begin here, though some below are confirmations and success messages,
            /// such as Viscositysavechanges.
            /// </summary>
            public const String VoyageManagerNotEnabled = "The Voyage Manager has not been enabled.";

            public const String DeliveryDateEmpty = "The delivery date must be entered when the supplier has actual liftings associated with it. Please choose a delivery date for the supplier.";
            public const String InvoiceAmountEmpty = "An invoice amount must be entered before approving the supplier.";
            public const String QualityEmpty = "The bunker lifting quality may not be empty. Please choose a bunker quality.";
            public const String LiftingTypeEmpty = "The bunker lifting type may not be empty. Please choose a lifting type.";
            /// <summary>
            /// Uses typographic quotes around field names, so the file must keep a Unicode-capable
            /// encoding to keep them intact.
            /// </summary>
            public const String LiftingTypeValidate = "The bunker lifting type may not be changed if the ‘Paid By’, ‘Sold To’, ‘Quality’, ‘Quantity’ or ‘Price’ of the lifting is modified. Please update the lifting type first, then proceed to update the other fields.";
            public const String PricePerMTEmpty = "The price per MT cannot be empty if an actual bunker lifting quantity has been entered. Please specify a price per MT.";
            /// <summary>
            /// Viscosity and specification dialogs each get a save-on-close prompt, a delete
            /// confirmation and a permission text.
            /// </summary>
            public const string ViscositySaveChangesonClose = "Do you want to save the bunker viscosities before closing the dialog?";
            public const string ViscosityConfirmDeleteChanges = "Are you sure you want to delete the selected bunker viscosity?";
            public const string ViscosityDialogPermission = "You do not have the required permissions to access bunker viscosity dialog.";
            /// <summary>
            /// Viscositysavechanges and Specificationsavechanges hold the same success text.
            /// </summary>
            public const string Viscositysavechanges = "Data has been saved successfully.";
            public const string SpecificationClosedialog = "Do you want to save the bunker specifications before closing the dialog?";
            public const string Specificationsavechanges = "Data has been saved successfully.";
            public const string SpecificationDialogPermission = "You do not have the required permissions to access specification dialog.";
            public const string SpecificationConfirmDeleteChanges = "Are you sure you want to delete the selected bunker specification?";
            public const string OutOfDateMessage = "The informaton you are trying to read has been deleted by another user."; 
            /// <summary>
            /// Delete confirmations for remarks and profit shares follow the same wording pattern
            /// as the viscosity one.
            /// </summary>
            public const string RemarkConfirmDeleteChanges = "Are you sure you want to delete the selected Remark?";
            public const string ProfitShareConfirmDeleteChanges = "Are you sure you want to delete the selected Profit Share?";
            /// <summary>
            /// Generic failure text with no placeholder, so it takes no format arguments.
            /// </summary>
            public const string ZenveDexCustomErrorMessage = "The attempted operation has failed, a Zenvedex Custom Error has been generated. Please contact VesselOps Support.";

            /// <summary>
            /// The Lifting-prefixed texts repeat DeliveryDateEmpty, QualityEmpty, LiftingTypeEmpty,
            /// InvoiceAmountEmpty and PricePerMTEmpty word for word, and each copy can be changed
            /// without affecting the other.
            /// </summary>
            public const string LiftingErrormessageDeliveryDate = "The delivery date must be entered when the supplier has actual liftings associated with it. Please choose a delivery date for the supplier.";
            public const string LiftingErrorMessageQuality = "The bunker lifting quality may not be empty. Please choose a bunker quality.";
            public const string LiftingErrorMessageLiftingType = "The bunker lifting type may not be empty. Please choose a lifting type.";
            public const string LiftingErrorMessageInvoice = "An invoice amount must be entered before approving the supplier.";
            /// <summary>
            /// Matches LiftingTypeValidate, except that it ends "the other." where that one ends
            /// "the other fields."
            /// </summary>
            public const string LiftingErrormessageLiftingModified = "The bunker lifting type may not be changed if the ‘Paid By’, ‘Sold To’, ‘Quality’, ‘Quantity’ or ‘Price’ of the lifting is modified. Please update the lifting type first, then proceed to update the other.";
            public const string LiftingErrormessageLiftingPriceMT = "The price per MT cannot be empty if an actual bunker lifting quantity has been entered. Please specify a price per MT.";
            public const string LiftingErrormessageLiftingPaidBy = "The Paid By cannot be empty. Please specify the Paid By details.";
            /// <summary>
            /// Ties the Paid checkbox to the delivery date: the date must exist before Paid may be
            /// checked.
            /// </summary>
            public const string LiftingErrormessagePaidFlag = "The delivery date must be entered before checking the Paid checkbox. Please choose a delivery date for the supplier.";
            /// <summary>
            /// Pairs with LiftingLiftedMinshouldBeMoreThanZro below: one covers an empty Lifted min
            /// and the other a zero one.
            /// </summary>
            public const string LiftingLiftedMinNotEntered = "The Lifted min value cannot be empty. Please enter the Lifted min values.";
            public const string LiftingDetailSaveSucess = "Lifting details saved successfully.";
            public const string SupplierDetails = "Supplier details has been saved successfully.";
            /// <summary>
            /// Asks for a bunker lifting to be chosen before editing.
            /// </summary>
            public const string SelectRowToEdit = "Please select a bunker lifting to edit.";

            public const string LiftingLiftedMinshouldBeMoreThanZro = "The Lifted min value cannot be zero. Please enter the Lifted min value more than zero.";
            public const string LiftingErrorMessageSoldTo = "The Sold To cannot be empty. Please specify the Sold To details.";
            public const string SelectRow = "Please select the records to delete.";
            /// <summary>
            /// Failure texts for each save or delete, all asking the user to try again.
            /// </summary>
            public const string SupplierSaveFail = "The supplier details has failed to save. Please try again.";
            public const string LiftingSaveFail = "The Lifting details has failed to save. Please try again.";
            public const string SpecificationSaveFail = "The specification detail has failed to save. Please try again.";
            public const string CouldNotDeleteSupplier = "The selected supplier could not be deleted. Please try again.";
            public const string ViscositySaveFail = "The Viscosity detail has failed to save. Please try again.";

            // Session expired error message
            public const string SessionExpired = "Your session has expired. Application will close now. Please restart the application.";

            // Message for save the lifting details on close
            public const string SaveLiftingOnClose = "Do you want to save the lifting details before closing the dialog?";
        }
    }
}
