/*
 * A base for user controls that marks mandatory fields and tracks edits. Subclasses fill
 * MandatoryFieldInfo and call LoadMandatoryFields. That call colours every LabelControl whose name
 * contains a key with the colour read from the MandatoryFieldColor app setting, and collects the
 * listed editor names. OnEditChanged then sets IsModified and paints those editors yellow while
 * they are empty. A MessageController passed to the constructor gets a new observer subscribed,
 * which is released by setting UnSubscribe to true.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;

#endregion

namespace Zenvedex.nTier.Framework.Client.Controls {
    public class BaseControl : XtraUserControl {

        #region constructor(s)

        public BaseControl() {
            InitializeComponent();
            EnableDocking = true;
            LoadMandatoryFieldColor();
        }


        public BaseControl(MessageController controller) {
            InitializeComponent();
            EnableDocking = true;
            LoadMandatoryFieldColor();
            // With a null controller, Observer and messageController stay null, so UnSubscribe
            // later does nothing.
            if (controller != null) {
                messageController = controller;
                Observer = new MessageObserver();
                messageController.Subscribe(Observer);
            }
        }

        #endregion

        #region protected properties

        protected Color MandatoryFieldColor { get; set; }
        public virtual List<string> MandatoryFields { get; set; }

        #endregion

        #region public properties

        public string Title { get; set; }
        public MessageObserver Observer { get; set; }

        /// <summary>
        /// Write-only switch: true unsubscribes the observer, and false is ignored.
        /// </summary>
        public bool UnSubscribe {
            set {
                if (value && Observer != null && messageController != null)
                    messageController.UnSubscribe(Observer);
            }
        }

        public virtual bool EnableDocking { get; set; }
        public bool IsModified { get; set; }
        public bool IsDuplicate { get; set; }

        public Form Form {
            get {
                return FindParentForm(this);
            }
        }

        #endregion
        #region public methods
        public void CloseForm() {
            var parent = FindForm();
            if (parent != null) 
                parent.Close();
        }
        /// <summary>
        /// Default accepts everything; subclasses override it with their own checks.
        /// </summary>
        public virtual bool Validate() {
            return true;
        }
        #endregion

        #region private methods

        /// <summary>
        /// A missing or blank setting leaves MandatoryFieldColor at its default Color, which is
        /// also what labels get painted with.
        /// </summary>
        private void LoadMandatoryFieldColor() {
            if (ConfigurationSettings.AppSettings["MandatoryFieldColor"] != null) {
                string color = ConfigurationSettings.AppSettings["MandatoryFieldColor"].ToString().Trim().ToLower();
                if (!String.IsNullOrEmpty(color)) {
                    MandatoryFieldColor = Color.FromName(color);
                }
            }

        }

        #endregion

        #region protected methods

        /// <summary>
        /// Gathers all descendants whose exact runtime type equals type, so subclasses of it are
        /// not matched. Matching is by substring: the key "Name" colours both "lblName" and
        /// "lblFirstName". The query is lazy and is re-run for each mandatory field, and the
        /// recursive calls colour nested labels again as they are enumerated.
        /// </summary>
        private IEnumerable<Control> SetManadatoryFields(Control control, Type type) {
            
            IEnumerable<Control> controls = null;
            var controlList = control.Controls.Cast<Control>();
            controls = (from c in controlList.SelectMany(ctrl => SetManadatoryFields(ctrl, type)) 
                           .Concat(controlList )
                        where c.GetType() == type select c);
           
            if(MandatoryFields !=null && MandatoryFields.Count > 0) {
                foreach (var field in MandatoryFields) {
                    foreach (var item in controls) {
                        if (item.Name.Contains(field)) {
                            item.ForeColor = MandatoryFieldColor;
                        }

                    }
                }
            }

            return controls;
        }

        protected void LoadMandatoryFields() {
            // MandatoryValues is rebuilt on each call, but keys are appended to MandatoryFields,
            // so a second call adds duplicate entries.
            MandatoryValues = new List<string>();
            if (MandatoryFieldInfo != null && MandatoryFieldInfo.Count > 0) {
                if (MandatoryFields == null)
                    MandatoryFields = new List<string>();
                if (MandatoryFieldInfo.Keys != null) {
                    List<string> lst = new List<string>();
                    foreach (var mandatoryKey in MandatoryFieldInfo.Keys) {
                        // For example, {"Name": ["txtName"]} adds "Name" here for label matching
                        // and "txtName" to MandatoryValues for highlighting.
                        MandatoryFields.Add(mandatoryKey);
                        
                        // The key comes from Keys, so the lookup finds it and lst is simply
                        // replaced each pass.
                        MandatoryFieldInfo.TryGetValue(mandatoryKey, out lst);
                        if (lst != null && lst.Count > 0) {
                            MandatoryValues.AddRange(lst.ToArray());
                        }
                    }
                    SetManadatoryFields(this,typeof(LabelControl));
                }
            }
        }
        

        /// <summary>
        /// Starts at the parent and walks up until it finds a Form, returning null when the control
        /// is not hosted in one.
        /// </summary>
        protected Form FindParentForm(Control control) {
            if (control.Parent == null) {
                return null;
            }
            var form = control.Parent as Form;
            return form ?? FindParentForm(control.Parent);
        }

        protected void SetButtonFocus(Control control, SimpleButton button) {
            // The button becomes the default button of the window, so Enter presses it.
            var form = FindParentForm(control);
            if (form != null)
                form.AcceptButton = button;
        }

        protected void OnEditChanged(object sender) {
            // The edit is counted as a change even when no mandatory info is set.
            IsModified = true;
            if (MandatoryFieldInfo != null && MandatoryFieldInfo.Count > 0 && MandatoryValues != null) {
                
                if (sender is TextEdit) {
                    var txtFieldValue = sender as TextEdit;
                    // Clearing the colour first lets a field that was flagged and then filled lose
                    // its highlight. The match is against the editor's exact Name.
                    txtFieldValue.BackColor = Color.Empty;

                    if (MandatoryValues.Contains(txtFieldValue.Name) && string.IsNullOrEmpty(txtFieldValue.Text)) {
                        txtFieldValue.BackColor = Color.Yellow;
                    }
                }
                else if (sender is ComboBoxEdit) {
                    var cmbFieldValue = sender as ComboBoxEdit;
                    
                    cmbFieldValue.BackColor = Color.Empty;
                    if (MandatoryValues.Contains(cmbFieldValue.Name) && string.IsNullOrEmpty(cmbFieldValue.Text)) {
                        cmbFieldValue.BackColor = Color.Yellow;
                    }
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing) {
            // Releases the designer container created in InitializeComponent before the base
            // cleanup runs.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            SuspendLayout();

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "BaseControl";
            ResumeLayout(false);

        }


        private IContainer components;
        private MessageController messageController;
        /// <summary>
        /// Keys are fragments of label names, and values are the names of the editors those labels
        /// mark as required.
        /// </summary>
        protected Dictionary<string, List<string>> MandatoryFieldInfo;
        private List<string> MandatoryValues;
    }
}
