/*
 * A DevExpress ButtonEdit in which the user types several values separated by semicolons, with
 * completions for the word at the caret taken from strings read out of DataSource. Suggestions
 * appear in a plain ListBox placed below the editor in the parent's controls. Key up refreshes the
 * list, arrow keys move its selection, and Tab or Return put the selected suggestion in place of
 * the current word. The editor registers itself with its RepositoryItemLookupEllipse as
 * EllipseLookUp and copies its text into Properties.Text on key down, enter and leave, so that the
 * repository item raises its events and runs searches with that text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using DevExpress.XtraEditors.Drawing;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls.GridCellEditors
{
    public class LookupEllipse : ButtonEdit
    {
        /// <summary>
        /// Registering in the static constructor makes the "LookupEdit" editor name known to
        /// DevExpress before any instance builds its Properties.
        /// </summary>
        static LookupEllipse()
        {
            RepositoryItemLookupEllipse.Register();
        }

        #region Private Variables

        /// <summary>
        /// The list box is created at once, but it is added to the parent only the first time it is
        /// shown.
        /// </summary>
        private ListBox _listBox = new ListBox();
        /// <summary>
        /// Guards against adding the list box to the parent more than once.
        /// </summary>
        private bool _isAdded = false;
        /// <summary>
        /// Candidate suggestions; they stay null until a DataSource assignment yields at least one
        /// non-empty string.
        /// </summary>
        private string[] _values;
        /// <summary>
        /// The text at the last refresh; key up fires for arrow keys too, and without this check
        /// the list would be rebuilt and the selection reset to the first item.
        /// </summary>
        private string _formerValue = string.Empty;
        private string _dataValueMember = string.Empty;
        private object dataSource_LookupEdit;

        #endregion

        #region Constructor

        public LookupEllipse()
        {
            // The repository item needs this back-reference so its events carry the editor as
            // sender and its validation rule is bound to this editor.
            this.Properties.EllipseLookUp = this;
        }

        #endregion

        #region Public Variables

        public List<string> SelectedValues
        {
            get
            {
                // Empty entries are dropped, but spaces are kept: "ab;;cd; ef" gives "ab", "cd"
                // and " ef".
                string[] words = this.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                return new List<string>(words);
            }
        }

        #endregion
        #region Overridden Properties

        public override string EditorTypeName
        {
            get
            {
                return RepositoryItemLookupEllipse.EditorName;
            }
        }

        #endregion

        #region Private Methods

        private void ShowListBox()
        {
            if (!_isAdded)
            {
                // The position is taken from the parent's coordinates once, at the first show, so
                // the list opens just below the editor and doesn't follow it if the editor moves
                // later.
                this.Parent.Controls.Add(_listBox);
                _listBox.Left = this.Left;
                _listBox.Top = this.Top + this.Height;
                _isAdded = true;
            }
            _listBox.Visible = true;
        }

        private void HideListBox()
        {
            _listBox.Visible = false;
        }

        private void UpdateListBox()
        {
            if (this.Text != _formerValue)
            {
                _formerValue = this.Text;
                string word = GetWord();
                if (word.Length > 0)
                {
                    if (_values != null && _values.Length > 0)
                    {
                        // The match is a case-insensitive prefix test. A candidate is hidden when
                        // its lower-case form is already among the entered words, including the
                        // word being typed. For example, with values "Oslo" and "Osaka" and text
                        // "os", both are listed.
                        string[] found = Array.FindAll(_values, x => x.ToLower().StartsWith(word.ToLower()) && SelectedValues.Contains(x.ToLower())==false);

                        if (found.Length > 0)
                        {
                            ShowListBox();
                            _listBox.Items.Clear();
                            Array.ForEach(found, x => _listBox.Items.Add(x));
                            // The first match is preselected, so Tab or Return can insert it
                            // straight away.
                            _listBox.SelectedIndex = 0;
                            // Returns focus to the editor so typing goes on in the text and not in
                            // the list.
                            this.Focus();
                        }
                        else
                        {
                            HideListBox();
                        }
                    }
                    else
                    {
                        HideListBox();
                    }
                }
                else
                {
                    HideListBox();
                }
            }  
            
        }

        /// <summary>
        /// Returns the text between the semicolons around the caret. For example, with "ab;cd;ef"
        /// and the caret at 4, the previous ';' is at 2 and the next at 5, so the result is "cd".
        /// </summary>
        private string GetWord()
        {
            string text = this.Text;
            int pos = this.SelectionStart;

            // Searching from pos - 1 makes a ';' just before the caret the start boundary. With
            // "ab;" and the caret at 3, the start is 3 and there is no next ';', so the word is
            // "".
            int posStart = text.LastIndexOf(';', pos < 1 ? 0 : pos - 1);
            posStart = (posStart == -1) ? 0 : posStart + 1;
            int posEnd = text.IndexOf(';', pos);
            posEnd = (posEnd == -1) ? text.Length : posEnd;

            // The clamp covers a text that begins with ';' with the caret at 0, where the start
            // (1) lies after the end (0); the word is then empty.
            int length = ((posEnd - posStart) < 0 ? 0 : posEnd - posStart);
            return text.Substring(posStart, length);
        }

        /// <summary>
        /// Replaces the word at the caret with newTag, keeps the text from the next ';' on, and
        /// places the caret after the tag. With "ab;c;ef" and the caret at 4, the result is
        /// "ab;cd;ef" for "cd", with the caret at 5; no separator is appended.
        /// </summary>
        private void InsertWord(string newTag)
        {
            string text = this.Text;
            int pos = this.SelectionStart;

            int posStart = text.LastIndexOf(';', pos < 1 ? 0 : pos - 1);
            posStart = (posStart == -1) ? 0 : posStart + 1;
            int posEnd = text.IndexOf(';', pos);

            string firstPart = text.Substring(0, posStart) + newTag;
            string updatedText = firstPart + (posEnd == -1 ? "" : text.Substring(posEnd, text.Length - posEnd));

            this.Text = updatedText;
            this.SelectionStart = firstPart.Length;
        }
        #endregion

        #region Public Properties

        public string DataValueMember
        {
            get { return _dataValueMember; }
            // DataValueMember has to be set before DataSource, because suggestions are only built
            // in DataSource's setter.
            set 
            { 
                _dataValueMember = value; 
            }
        }

        /// <summary>
        /// The 'as' cast yields null if the base repository item is of another type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemLookupEllipse Properties
        {
            get
            {
                return base.Properties as RepositoryItemLookupEllipse;
            }
        }

        /// <summary>
        /// Gets or sets the data source that supplies possible lookup values to the current editor.
        /// </summary>
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return dataSource_LookupEdit;
            }
            set
            {
                // The source is stored even when no suggestions can be built from it.
                dataSource_LookupEdit = value;

                // Suggestions are built only when a member name, a source and a BindingContext are
                // all present; otherwise _values is left as it was.
                if (!string.IsNullOrEmpty(_dataValueMember) && value != null && this.BindingContext != null)
                {
                    List<string> suggestedValues = new List<string>();
                    
                    // The binding manager for a list source is a CurrencyManager; for a source
                    // that isn't a list, BindingContext returns a PropertyManager and this cast
                    // throws.
                    foreach(Object generaldata in ((CurrencyManager)this.BindingContext[DataSource]).List)
                    {
                            // The member is read by reflection from each item's runtime type, so
                            // it has to exist as a property and hold a string, or this line
                            // throws.
                            string str = (string)generaldata.GetType().GetProperty(this._dataValueMember).GetValue(generaldata, null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                suggestedValues.Add(str);
                            }
                    }

                    // When no item gives a non-empty string, the earlier suggestions are kept.
                    if (suggestedValues.Count > 0)
                    {
                        _values = suggestedValues.ToArray();
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool EnterFreeText
        {
            get
            {
                return Properties.EnterFreeText;
            }
            set
            {
                Properties.EnterFreeText = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool AutoWildCard
        {
            get
            {
                return Properties.AutoWildCard;
            }
            set
            {
                Properties.AutoWildCard = value;
            }
        }

        /// <summary>
        /// The control that the repository item uses for searching and shows in its dialog.
        /// </summary>
        public Zenvedex.nTier.Framework.Client.Controls.BaseUserControl UserBaseControl
        {
            get
            {
                return Properties.UserBaseControl;
            }
            set
            {
                Properties.UserBaseControl = value;
            }
        }

        #endregion

        #region Overridden Methods

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Runs after the key has changed Text, so the suggestions match what is now typed.
            this.UpdateListBox();
            base.OnKeyUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            //selected text has to be updated according to text being typed , so that forms like searchControl can also use
            //such text with them.
            this.Properties.Text = this.Text;
            switch (e.KeyCode)
            {
                case Keys.Tab :
                case Keys.Return:
                    // After inserting, _formerValue takes the new text, so the following key up
                    // sees no change and doesn't reopen the list. Properties.Text is refreshed as
                    // well, so the search started below uses the completed word.
                    if (_listBox.Visible)
                    {
                        this.InsertWord((string)_listBox.SelectedItem);
                        this.HideListBox();
                        _formerValue = this.Text;
                        this.Properties.Text = this.Text;
                    }
                    break;
                  case Keys.Escape:
                    // Clears the whole text, not only the current word; Properties.Text was copied
                    // before the switch, so it still holds the old text during this RaiseKeyDown.
                    this.Text = "";
                    this.HideListBox();
                    break;
                case Keys.Down:
                    // The selection stops at the last item and doesn't wrap around; Up likewise
                    // stops at the first.
                    if (_listBox.Visible && (_listBox.SelectedIndex < _listBox.Items.Count - 1))
                    {
                        _listBox.SelectedIndex += 1;
                    }
                    break;
                case Keys.Up:
                    if (_listBox.Visible && _listBox.SelectedIndex > 0)
                    {
                        _listBox.SelectedIndex -= 1;
                    }
                    break;
                default:
                    break;
            }
            // Raised after the switch, so on Tab or Return the repository item's search runs on
            // the text with the suggestion already inserted.
            this.Properties.RaiseKeyDown(e);
            base.OnKeyDown(e);
        }
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                // Treating Tab as an input key makes it reach OnKeyDown instead of moving focus to
                // the next control.
                case Keys.Tab:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _listBox.Width = Width;
            // The list is as wide as the editor and five times its height.
            _listBox.Height = Height * 5;
        }

        protected override void OnClickButton(EditorButtonObjectInfoArgs buttonInfo)
        {
            base.OnClickButton(buttonInfo);
        }

        protected override void OnLeave(EventArgs e)
        {
            //selected text has to be updated according to text being typed , so that forms like searchControl can also use
            //such text with them.
            this.Properties.Text = this.Text;
            // Text is copied first, so Leave handlers get the current text through
            // LookupEventArgs.CellValue.
            this.Properties.RaiseLeave(e);
            base.OnLeave(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            //selected text has to be updated according to text being typed , so that forms like searchControl can also use
            //such text with them.
            this.Properties.Text = this.Text;
            base.OnEnter(e);
        }
        #endregion
    }
}
