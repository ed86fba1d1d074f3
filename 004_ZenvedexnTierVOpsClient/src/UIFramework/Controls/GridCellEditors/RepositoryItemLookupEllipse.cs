/*
 * Holds the settings and events of LookupEllipse and registers the pair with DevExpress under
 * "LookupEdit". Four custom events are kept in the component's Events list and, apart from
 * TextEnter, are raised with the editor as sender and the stored Text as CellValue. The ellipse
 * button, or Return and Tab in the editor, run a search through UserBaseControl when it is a
 * SearchControl. The number of matches and EnterFreeText then decide whether TextEnter handlers
 * are called, whether the validation rule runs and whether the control opens in a modal dialog.
 * EllipseLookUp has to be set, as LookupEllipse does in its constructor, before the rule is bound
 * to an editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using Zenvedex.nTier.Framework.Client;
using Zenvedex.nTier.VOps.Shared;
using Zenvedex.nTier.Framework.Shared.Communication;
using System.Collections;
using Zenvedex.nTier.Framework.Client.Controls;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls.GridCellEditors
{
    /// <summary>
    /// Names the static method that DevExpress calls to register this repository item.
    /// </summary>
    [UserRepositoryItem("Register")]
    public class RepositoryItemLookupEllipse : RepositoryItemButtonEdit
    {
        /// <summary>
        /// The name that links the editor and the repository item in the registry; both
        /// EditorTypeName properties return it.
        /// </summary>
        internal const string EditorName = "LookupEdit";

        #region Member Variables

        /// <summary>
        /// Kept here and passed to each editor made by CreateEditor.
        /// </summary>
        private object dataSource_RepositoryItemLookupEllipse;

        #region Events

        /// <summary>
        /// Static key objects that find each event's handlers in Events; because they are shared by
        /// all instances, Assign can copy handlers key by key.
        /// </summary>
        private static readonly object ellipseButtonClick = new object();
        private static readonly object keyDown = new object();
        private static readonly object textEnterClick = new object();
        private static readonly object leaveClick = new object();

        #endregion

        #region Generic member variables

        private LookupEllipse ellipseLookUp;

        #endregion

        #endregion

        #region Events Methods
        #region Event Declarations
        /// <summary>
        /// Occurs when an editor button is clicked.
        /// </summary>
        [Category("Events"), Description("Occurs when an editor ellipse button is clicked.")]
        public event LookupEventHandler ButtonClick
        {
            add { this.Events.AddHandler(ellipseButtonClick, value); }
            remove { this.Events.RemoveHandler(ellipseButtonClick, value); }
        }
        /// <summary>
        /// Occurs when any text key is pressed.
        /// </summary>
        [Category("Events"), Description("Occurs when any text key is pressed.")]
        public event LookupEventHandler KeyDown
        {
            add { this.Events.AddHandler(keyDown, value); }
            remove { this.Events.RemoveHandler(keyDown, value); }
        }
        /// <summary>
        /// Occurs when an editor focus is lost.
        /// </summary>
        [Category("Events"), Description("Occurs when an editor focus is lost.")]
        public event LookupEventHandler Leave
        {
            add { this.Events.AddHandler(leaveClick, value); }
            remove { this.Events.RemoveHandler(leaveClick, value); }
        }
        /// <summary>
        /// Receives a flag that ShowForm works out from EnterFreeText and the number of search
        /// matches.
        /// </summary>
        public delegate void TextEnterHandler(bool enterFreeText);
        /// <summary>
        /// Occurs when any text Enter key is pressed.
        /// </summary>
        [Category("Events"), Description("Occurs when any text Enter key is pressed.")]
        public event TextEnterHandler TextEnter
        {
            add { this.Events.AddHandler(textEnterClick, value); }
            remove { this.Events.RemoveHandler(textEnterClick, value); }
        }
        #endregion
        #region Raise Events
        #region Overridden methods
        /// <summary>
        /// The ellipse button raises the ButtonClick event, then opens the search dialog without
        /// validation.
        /// </summary>
        protected override void RaiseButtonClick(ButtonPressedEventArgs e)
        {
            // The button search never validates: handlers run first, then ShowForm(false) opens
            // the dialog whenever UserBaseControl is set.
            RaiseLookupEvent(ellipseButtonClick, Keys.None);
            ShowForm(false);
        }

        #endregion
        #region Method to Raise events


        #region Event handling for Enter and Text change

        /// <summary>
        /// Copied from the editor on key down, enter and leave, so it can lag behind the editor's
        /// own text between those moments.
        /// </summary>
        protected internal string Text
        {
            get;
            set;
        }

        protected internal void  RaiseKeyDown(KeyEventArgs e)
        {
            // Handlers see every key; only Return and Tab go on to the search below.
            RaiseLookupEvent(keyDown, e.KeyCode);

            // Only Return and Tab trigger a validating search.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                ShowForm(true);
            }

            
        }

        protected internal void RaiseLeave(EventArgs e)
        {
            RaiseLookupEvent(leaveClick, Keys.None);
        }

        /// <summary>
        /// Calls the subscribers of the event under this key with the editor and its text.
        /// </summary>
        private void RaiseLookupEvent(object key, Keys keyCode)
        {
            // The Events entry is null when nobody subscribed; TextEnter handlers have another
            // delegate type and are called only from ShowForm.
            LookupEventHandler handler = (LookupEventHandler)this.Events[key];
            if (handler != null)
                handler(EllipseLookUp, new LookupEventArgs { CellValue = Text, KeyCode = keyCode });
        }
        #endregion

        #region Method to show the lookup form

        /// <summary>
        /// One provider with one rule, bound to the editor in EllipseLookUp's setter.
        /// </summary>
        private DXValidationProvider dXValidationProvider = new DXValidationProvider();
        MatchCountRule containsValidationRule = new MatchCountRule();

        /// <summary>
        /// Checks the match count of the last search, not the editor's text, against the condition.
        /// </summary>
        private class MatchCountRule : ConditionValidationRule
        {
            public int Count;

            /// <summary>
            /// The edited value is ignored and the last match count is checked instead. With Count
            /// 0, the condition "greater than 0" set up in EllipseLookUp fails and "Please enter a
            /// valid text" is shown.
            /// </summary>
            public override bool Validate(Control control, object value)
            {
                return base.Validate(control, Count);
            }
        }

        private void ShowForm(bool validate)
        {
            bool showForm = true;
            
            // Without a control there is no search, no TextEnter call, no validation and no
            // dialog.
            if (UserBaseControl == null)
                return;

            TextEnterHandler del = (TextEnterHandler)this.Events[textEnterClick];

            List<DTOBase> dtolist = null;
            if (UserBaseControl is SearchControl)
            {
                // Reset before each search so a null result counts as zero matches; when
                // UserBaseControl is not a SearchControl, Count keeps its earlier value.
                this.containsValidationRule.Count = 0;
                SearchControl searchControl = (SearchControl)UserBaseControl;
                dtolist = searchControl.Search(EllipseLookUp, ValidateText(Text));

                if (dtolist != null)
                {
                    this.containsValidationRule.Count = dtolist.Count;
                }
                
            }

            // Without validate, showForm stays true, so the dialog opens whatever the search
            // returned.
            if (validate)
            {
                showForm = true;
                // A null result, from a failed search or a control that is not a SearchControl, is
                // handled like zero matches: TextEnter handlers get EnterFreeText, or the rule is
                // validated if none exist; the dialog opens only when free text is not allowed.
                if (dtolist == null)
                {
                    if (del != null)
                    {
                        if (EnterFreeText == false)
                            del(false);
                        else
                            del(true);
                    }
                    else
                            dXValidationProvider.Validate();
                    if (EnterFreeText)
                        showForm = false;
                    else
                        showForm = true;
                }
                else if (dtolist.Count == 0)
                {

                    // No matches: handlers get EnterFreeText, or without handlers the rule fails
                    // because Count is 0; the dialog opens only when free text is not allowed.
                    if (del != null)
                    {
                        if (EnterFreeText == false)
                            del(false);
                        else
                            del(true);
                    }
                    else
                        dXValidationProvider.Validate();
                    if (EnterFreeText)
                        showForm = false;
                    else
                        showForm = true;
                }
                else if (dtolist.Count == 1)
                {

                    // Exactly one match: handlers get false only when free text is not allowed and
                    // Text is empty, otherwise true. Without handlers, validation passes because
                    // Count is 1.
                    if (del != null)
                    {
                        if (EnterFreeText == false && string.IsNullOrEmpty(Text))
                            del(false);
                        else
                            del(true);
                    }
                    else
                        dXValidationProvider.Validate();
                    // With exactly one match the dialog never opens.
                    showForm = false;
                }
                else if (del != null)
                {
                    // With several matches, handlers are called with true only when free text is
                    // not allowed; validation doesn't run, and the dialog opens because showForm
                    // is still true.
                    if (EnterFreeText == false)
                        del(true);
                }
            }
            

            if (showForm)
            {
                // A new modal form is built each time around the same UserBaseControl instance and
                // blocks until it closes.
                Zenvedex.nTier.Framework.Client.Dialogs.BaseForm formToDisplay = new Zenvedex.nTier.Framework.Client.Dialogs.BaseForm();
                formToDisplay.AddControl(UserBaseControl);
                formToDisplay.FormName = UserBaseControl.Title;
                formToDisplay.IsResizable = true;
                formToDisplay.EnableCaptionPrefix = false;
                formToDisplay.ShowDialog();
            }
        }
        #endregion

        #endregion
        #endregion
        #endregion

        #region Data Valid methods
        /// <summary>
        /// The check reads the Text property while the wrapping uses the argument; every caller
        /// passes Text, so "abc" becomes "%abc%" and an empty text stays unchanged.
        /// </summary>
        private string ValidateText(string text)
        {
            string validText = string.Empty;
            if (AutoWildCard && !string.IsNullOrEmpty(Text))
            {
                validText = "%" + text + "%";
            }
            else
            {
                validText = text;
            }
            return validText;
        }
        #endregion

        #region Constructors
        public RepositoryItemLookupEllipse()
        {
        }
        static RepositoryItemLookupEllipse()
        {
            // Registration runs from this class's and from LookupEllipse's static constructor, so
            // it has happened before either type is used.
            Register();
        }
        #endregion

        #region Access to properties and methods
        /// <summary>
        /// Assigns all the properties from the specified source to this object.
        /// </summary>
        /// <param name="item"></param>
        ///<remarks>This method also recursively performs the specified operation for each object that the current object references.</remarks>
        public override void Assign(RepositoryItem item)
        {
            RepositoryItemLookupEllipse source = item as RepositoryItemLookupEllipse;
            BeginUpdate();
            try
            {
                base.Assign(item);
                // The return inside try still runs EndUpdate through finally, and it also skips
                // the handler copying after the block, where source would be null.
                if (source == null) return;
                this.fButtonsStyle = source.ButtonsStyle;
                this.fTextEditStyle = source.TextEditStyle;
                this.AutoWildCard = source.AutoWildCard;
                this.EnterFreeText = source.EnterFreeText;
                // UserBaseControl is shared by reference, so copies show the same control
                // instance; DataSource and EllipseLookUp are not copied.
                this.UserBaseControl = source.UserBaseControl;
                Buttons.Assign(source.Buttons);
            }
            finally
            {
                EndUpdate();
            }
            // Handlers are combined into this item's lists under the same keys, so existing
            // handlers stay and a repeated Assign adds the source's handlers once more.
            Events.AddHandler(ellipseButtonClick, source.Events[ellipseButtonClick]);
            Events.AddHandler(keyDown, source.Events[keyDown]);
            Events.AddHandler(textEnterClick, source.Events[textEnterClick]);
            Events.AddHandler(leaveClick, source.Events[leaveClick]);
        }

        public static void Register()
        {
            // Ties the editor name to LookupEllipse and this class, using the standard ButtonEdit
            // view info, painter and accessibility types.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
                typeof(LookupEllipse), typeof(RepositoryItemLookupEllipse), typeof(DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo),
                new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true, null, typeof(DevExpress.Accessibility.ButtonEditAccessible)));
        }

        public override BaseEdit CreateEditor()
        {
            LookupEllipse editor = base.CreateEditor() as LookupEllipse;
            // A new editor has an empty DataValueMember, so this only stores the source;
            // suggestions appear once DataValueMember is set and DataSource is assigned again.
            editor.DataSource = DataSource;
            return editor;
        }

        /// <summary>
        /// Gets or sets the data source that supplies possible lookup values to the current editor.
        /// </summary>        
        /// <value>
        /// An object that implements the IEnumerable interface.
        /// The default is null.
        /// </value>
        public object DataSource
        {
            get
            {
                return dataSource_RepositoryItemLookupEllipse;
            }

            set
            {
                dataSource_RepositoryItemLookupEllipse = value;
            }
        }
        public override string EditorTypeName
        {
            get
            {
                return EditorName;
            }
        }

        public bool EnterFreeText
        {
            // When true, ShowForm accepts text without a single match and skips the dialog on zero
            // or null results.
            get;
            set;
        }

        public bool AutoWildCard
        {
            // When true, ValidateText wraps non-empty search text in '%' signs before it goes to
            // SearchControl.Search.
            get;
            set;
        }

        public LookupEllipse EllipseLookUp
        {
            get
            {
                return ellipseLookUp;
            }

            set
            {
                // Set up on every assignment: the shared rule passes only when the last match
                // count is greater than 0, and it is bound to the newly assigned editor.
                this.containsValidationRule.ConditionOperator = ConditionOperator.Greater;
                this.containsValidationRule.Value1 =0;
                this.containsValidationRule.ErrorText = "Please enter a valid text";
                this.containsValidationRule.ErrorType = ErrorType.Default;
                dXValidationProvider.SetValidationRule(value, this.containsValidationRule);

                ellipseLookUp = value;
            }
        }

        public BaseUserControl UserBaseControl
        {
            // Used for searching when it is a SearchControl, and hosted in the dialog that
            // ShowForm opens.
            get;
            set;
        }

        #endregion
    }
}
