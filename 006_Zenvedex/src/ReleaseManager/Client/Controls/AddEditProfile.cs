/*
 * Hosts a ProfileManager tab for creating or editing one release profile, and on close decides
 * whether to prompt, save or discard. The caller sets ProfileName, SelectedProfile and
 * IsProfileEditing before Load. Load copies them into the manager, clones the profile as a
 * baseline and records its current name. Saving sends the manager's profile to Util.CreateProfile
 * or UpdateProfile, then switches to edit mode and renews the baseline. Closing compares that
 * baseline with the manager's profile by reflection to decide whether to ask the user.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using Zenvedex.ReleaseManager.Client.DTO;
using Zenvedex.ReleaseManager.Logging;

namespace Zenvedex.ReleaseManager.Client.Controls
{
    public class AddEditProfile : TransactionControl
    {
        #region Public Properties

        public string ProfileName { get; set; }

        public ReleaseProfileDTO SelectedProfile { get; set; }

        public bool ProfileCreated { get; set; }

        public bool IsProfileEditing { get; set; }
        #endregion

        #region Private Fields

        private IContainer components;
        private ProfileManager profileManager;
        /// <summary>
        /// Name the profile had at load or at the last successful save; UpdateProfile receives it
        /// together with the edited profile.
        /// </summary>
        private string profileNameOldValue;
        /// <summary>
        /// Clone taken at load and after each successful save, used as the baseline by
        /// ProfileModified; it stays null when no SelectedProfile was given, and then closing never
        /// prompts.
        /// </summary>
        private ReleaseProfileDTO cachedProfile;
        #endregion
        #region Constructors

        public AddEditProfile()
        {
            InitializeComponent();
            EnablePanelHeader = false;
            EnableStatusBar = false;
        }
        #endregion

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEditProfile));
            ((System.ComponentModel.ISupportInitialize)(barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(barItemImageCollection)).BeginInit();
            SuspendLayout();
            // 
            // barTools
            // 
            barTools.OptionsBar.UseWholeRow = true;
            // 
            // barMainMenu
            // 
            barMainMenu.OptionsBar.MultiLine = true;
            barMainMenu.OptionsBar.UseWholeRow = true;
            // 
            // barStatus
            // 
            barStatus.OptionsBar.AllowQuickCustomization = false;
            barStatus.OptionsBar.DrawDragBorder = false;
            barStatus.OptionsBar.UseWholeRow = true;
            // 
            // dockContainer
            // 
            dockContainer.Size = new System.Drawing.Size(806, 300);
            // 
            // AddEditProfile
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "AddEditProfile";
            Size = new System.Drawing.Size(810, 385);
            Load += AddEditProfileLoad;
            ((System.ComponentModel.ISupportInitialize)(barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(barItemImageCollection)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// profileManager is created only here, so SaveProfile and ProfileModified rely on Load
        /// having run first.
        /// </summary>
        private void AddEditProfileLoad(object sender, EventArgs e)
        {
            //do all the init for this dialog.
            profileManager = new ProfileManager();

            profileManager.UpdateInformationBarTextHandler
                                                            += UpdateInformationBarText;
            profileManager.ProfileName = ProfileName;
            profileManager.IsProfileEditing = IsProfileEditing;

            // The clone is taken before the manager receives SelectedProfile, so the baseline
            // holds the values from before any edit.
            DoSelectedProfileCaching();
            profileManager.SelectedProfile = SelectedProfile;

            if (SelectedProfile != null && !string.IsNullOrEmpty(SelectedProfile.ProfileName))
            {
                // Recorded only for a non-empty name; otherwise profileNameOldValue stays null
                // until the first save.
                profileNameOldValue = profileManager.StoredProfileName = SelectedProfile.ProfileName;
            }

            ShowAsTab(profileManager);
        }

        private void DoSelectedProfileCaching()
        {
            if (SelectedProfile != null)
            {
                cachedProfile = SelectedProfile.CloneTo<ReleaseProfileDTO>();
            }
        }

        protected override bool DoOnSaveClick()
        {
            return SaveProfile();
        }

        /// <summary>
        /// Public entry to the protected close logic; true means the dialog may close.
        /// </summary>
        public bool DoCloseClick()
        {
            return DoOnCloseClick();
        }

        protected override bool DoOnCloseClick()
        {
            bool result = false;

            // Unchanged profiles close at once; changed ones ask Yes (save, then close), No (close
            // without saving) or Cancel (stay open).
            if (ProfileModified())
            {
                DialogResult dialogResult = UserInteractionDialogs.ShowMessageDialog("Do you want to save the profile information before closing the dialog?", "Save Profile", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    // Invalid input or a failed save keeps the dialog open.
                    if (!SaveProfile())
                    {
                        // Returns before base.DoOnCloseClick, so the dialog stays open and
                        // ProfileCreated keeps whatever SaveProfile set.
                        return false;
                    }
                    
                    result = true;
                    base.DoOnCloseClick();
                   
                }
                else if (dialogResult == DialogResult.No)
                {
                    //so that profile will be displayed in the list.
                    ProfileCreated = true;
                    base.DoOnCloseClick();
                    result = true;

                }
                else
                {
                    // Cancel leaves the dialog open and ProfileCreated untouched.
                    result = false;
                }
            }
            else
            {
                //so that profile will be displayed in the list.
                ProfileCreated = true;
                base.DoOnCloseClick();
                result = true;
            }

           

            return result;
        }

        /// <summary>
        /// Compares only properties declared directly on ReleaseProfileDTO, with inherited ones
        /// skipped, as strings from Convert.ToString; a null and an empty string both become "", so
        /// null against "" counts as unchanged.
        /// </summary>
        private bool ProfileModified()
        {
            if (cachedProfile == null || profileManager.SelectedProfile == null)
            {
                return false;
            }

            Type originalType = cachedProfile.GetType();
            Type editedType = profileManager.SelectedProfile.GetType();

            // Objects of different runtime types are treated as unmodified, so no save prompt
            // appears.
            if (originalType != editedType)
            {
                return false;
            }

            var properties = originalType.GetProperties();

            foreach (var property in properties)
            {
                //skip checking base class properties
                if (originalType.GetProperty(property.Name).DeclaringType == typeof(ReleaseProfileDTO))
                {
                    // A property that is null on both sides is skipped without converting.
                    if (originalType.GetProperty(property.Name).GetValue(cachedProfile, null) != null ||
                        editedType.GetProperty(property.Name).GetValue(profileManager.SelectedProfile, null) != null)
                    {
                        var orginalValue = Convert.ToString(originalType.GetProperty(property.Name).GetValue(cachedProfile, null));
                        var editedValue = Convert.ToString(editedType.GetProperty(property.Name).GetValue(profileManager.SelectedProfile, null));

                        if (orginalValue != editedValue)
                        {
                            return true;
                        }
                    }
                }

                
            }

            return false;
        }

        private bool SaveProfile()
        {
            try
            {
                // An empty message hides whatever the dialog-specific bar showed from an earlier
                // attempt.
                UpdateInformationBarText(string.Empty, MessageType.Error, BarIndexType.DialogSpecific);
                // Invalid input stops here, before any Util call, so no profile is created or
                // updated.
                if (!profileManager.IsValidUserInput)
                {
                    return false;
                }

                if (!IsProfileEditing)
                {
                    Util.Instance.CreateProfile(profileManager.SelectedProfile);
                }
                else
                {
                    Util.Instance.UpdateProfile(profileManager.SelectedProfile, profileNameOldValue);
                }
                
                //reset the modified flag
                IsModified = false;
                ProfileCreated = true;
                // After a successful create the control switches to edit mode, so later saves call
                // UpdateProfile and not CreateProfile again.
                IsProfileEditing = profileManager.IsProfileEditing = true; ;
                // The saved name becomes the old name for the next update, so a rename followed by
                // another save passes the latest stored name.
                profileNameOldValue = profileManager.StoredProfileName = profileManager.SelectedProfile.ProfileName;
                UpdateInformationBarText(
                                            string.Format("Profile '{0}' saved successfully.",
                                                          profileManager.SelectedProfile.ProfileName),
                                            MessageType.Success, BarIndexType.DialogSpecific);

                //update the cached object
                cachedProfile = profileManager.SelectedProfile.CloneTo<ReleaseProfileDTO>();

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, from validation or from Util, shows a generic error, logs the
                // full exception text and clears ProfileCreated.
                UpdateInformationBarText("An error occured while saving the profile.",
                                         MessageType.Error, BarIndexType.DialogSpecific);

                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                ProfileCreated = false;
                return false;
            }
        }

        /// <summary>
        /// Also subscribed to the manager's UpdateInformationBarTextHandler, so the manager's
        /// messages reach the same bar; a null or empty message hides the bar at that index instead
        /// of showing it.
        /// </summary>
        private void UpdateInformationBarText(string message, MessageType messageType, BarIndexType barIndexType)
        {
            if (string.IsNullOrEmpty(message))
            {
                HideMessage(barIndexType);
            }
            else
            {
                ShowMessage(message, messageType, barIndexType);
            }
        }
        #endregion
    }
}
