/*
 * A DevExpress combo box editor that fills its item list from a Lookup of codes and display texts,
 * maps between the shown text and its code, and keeps its own record of whether the content is
 * valid. The lookup comes from the Init methods or, when the control is entered without one, from
 * RefreshFieldInfo. RefreshFieldInfo asks LookUpCache using a DeltaField's lookup reference or
 * LookupRef, and PopulateComboBox then copies the lookup's values into Items. With Prefill off,
 * typing three characters or pressing Tab reloads the list filtered by the typed text, optionally
 * followed by "=". The private valid flag is written by OnValidating, OnLeave, the Text setter and
 * the CodeValue setter, and read by Valid. While updatevalue is set, the base Validating event is
 * held back during the control's own text changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Zenvedex.Data;
using System.ComponentModel;
using Zenvedex.Runtime;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using Zenvedex.Runtime.Tools;
using Zenvedex.Data.Obsolete;
using Zenvedex.Database.Logon;
using Zenvedex.UI.Controls.Tools;

using C1.Win.C1FlexGrid;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Data.SqlClient;
using Zenvedex.Logging;

namespace Zenvedex.UI.Controls
{
    [ToolboxBitmap( "" )]

    public partial class ComboBox : DevExpress.XtraEditors.ComboBoxEdit, Tools.ILookupDeltaField, Tools.IDeltaField, Tools.IZenvedexControl, IC1EmbeddedEditor
    {
        /// <summary>
        /// Field metadata, loaded only when FieldId is non-zero and Logon.Established. While it is
        /// null, the mandatory rules in EmptyAllowed, UserMandatory and ResetAndPrefill don't
        /// apply.
        /// </summary>
        internal DeltaField deltaField;
        private int deltaFieldId;
        /// <summary>
        /// Once a DeltaField is loaded this is ANDed with !Mandatory, so for a mandatory field it
        /// stays false even if EmptyAllowed is later set to true.
        /// </summary>
        private bool emptyAllowed = true;
        /// <summary>
        /// Holds the code/decode pairs that PopulateComboBox, CodeValue and DecodeValue read.
        /// OnEnter loads one automatically only while this is null.
        /// </summary>
        private Lookup lookup;
        private bool editable = true;
        private bool validateAgainstList = true;
        private string parameter1;
        private string parameter2;
        private string parameter3;
        /// <summary>
        /// True loads the whole list and clears the text when populating. False fetches a list
        /// filtered by the typed text. OnKeyUp switches this back to true after a Tab on text
        /// containing "=".
        /// </summary>
        private bool prefill = true;
        /// <summary>
        /// Set once PopulateComboBox has copied a lookup into Items; the code and decode getters
        /// read the lookup only while this is true.
        /// </summary>
        private bool populated;
        private FieldDebug fielddebug;
        /// <summary>
        /// Table used by OnlyDisplayValue and TryAddingCodeDecodeValues to resolve codes that the
        /// lookup lacks; None turns that fallback off.
        /// </summary>
        private Tools.DefaultLookupTableFactory.Table defaultLookup =
            Tools.DefaultLookupTableFactory.Table.None;
        private int lookupRefId;
        private SqlConnection sqlConnection;

        /// <summary>
        /// Items start unsorted so that their order follows the lookup entries, which the
        /// position-based code/decode mapping in CodeValue and DecodeValue relies on.
        /// </summary>
        public ComboBox()
        {
            Sorted = false;
            DefaultLookup =
                Tools.DefaultLookupTableFactory.Table.None;
        }

        /// <summary>
        /// When true, every value stored under a code becomes an item and the items are sorted
        /// afterwards. When false, one item is added per code.
        /// </summary>
        [DefaultValue( false )]
        public Boolean AllowMultipleCodeEntries { get; set; }

        #region IDeltaField Members

        [Category( "IDeltaField" )]
        [Browsable( true )]
        [DefaultValue( 0 )]
        [Description( "Maps the control to an entry in the DeltaField table" )]
        public Int32 FieldId
        {
            get
            {
                return deltaFieldId;
            }
            set
            {
                // Setting the id reloads the field metadata at once, which can change MaxLength,
                // EmptyAllowed, Enabled and the validation state.
                deltaFieldId = value;
                RefreshDeltaFieldInfo();
            }
        }

        [Browsable( false )]
        public Int32 FieldSize
        {
            // Reads deltaField directly, so it is only usable after FieldId has loaded the field.
            get { return deltaField.FieldSize; }
        }

        #endregion

        #region ILookupDeltaField Members

        [Category( "ILookupDeltaField" )]
        [Browsable( true )]
        [Description( "Maps the control to an entry in the LookupRef table" )]
        [DefaultValue( 0 )]
        public Int32 LookupRef
        {
            // Used by RefreshFieldInfo only when FieldId is zero.
            get { return lookupRefId; }
            set { lookupRefId = value; }
        }
        #endregion

        #region IZenvedexControl Members

        [Browsable( false )]
        public Int32 HelpContext
        {
            get { return 0; }
        }


        [Browsable( false )]

        public Boolean IsEmpty
        {
            // Whitespace-only text counts as empty; for example "  " trims to length 0.
            get { return Text.Trim().Length == 0; }
        }
        
        [DefaultValue( true )]
        [Browsable( true )]
        [Category( "Behavior" )]
        [Description( "Can the control be empty?" )]
        public Boolean EmptyAllowed
        {
            get { return emptyAllowed; }
            set
            {
                // A mandatory DeltaField overrides the requested value: setting true on a
                // mandatory field still stores false.
                if ( deltaField != null ) {
                    emptyAllowed = value && !deltaField.Mandatory;
                }
                else {
                    emptyAllowed = value;
                }
            }
        }

        public Boolean UserMandatory
        {
            get { return deltaField != null && deltaField.Mandatory; }
        }

        #endregion

        #region IInitialise Members
        public void Initialise()
        {
            

        }



        public Boolean Valid
        {
            get 
            {
                 // Combines the flag left by the last validation pass with a live mandatory check,
                 // so clearing a mandatory control makes it invalid before validation runs again.
                 return valid && MandatorySatisfied; 
            }
       
        }

        public Boolean MandatorySatisfied
        {
            get
            {
                return EmptyAllowed || !IsEmpty;
            }
        }

        #endregion

        #region IC1EmbeddedEditor Members

        public virtual string C1EditorFormat( object value, string mask )
        {
            // A null value is logged as an error and formatted as null instead of throwing.
            if ( value == null ) {
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.UI.Controls.ComboBox", new ArgumentNullException("value"), LogType.Error );
                return null;
            }
            return value.ToString();
        }

        #pragma warning disable 1591
        public virtual UITypeEditorEditStyle C1EditorGetStyle()
        {
            // The grid is told this editor uses a drop-down only while its popup is showing.
            if ( DroppedDown ) {
                return UITypeEditorEditStyle.DropDown;
            }
            return UITypeEditorEditStyle.None;
        }

        public virtual object C1EditorGetValue()
        {
            // Gives the grid the decode of the selected item when there is one, and the raw text
            // otherwise.
            if ( string.IsNullOrEmpty(DecodeValue) ) {
                return Text;
            }
            return DecodeValue;
        }

        public virtual void C1EditorInitialize( object value, IDictionary editorAttributes )
        {
            // A null value is logged and leaves the current text unchanged.
            if ( value == null ) {
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.UI.Controls.ComboBox", new ArgumentNullException("value"), LogType.Error );
                return;
            }
            Text = value.ToString();
        }

        #pragma warning restore 1591

        public virtual bool C1EditorKeyDownFinishEdit( KeyEventArgs e )
        {
            if (e == null)
            {
                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.UI.Controls.ComboBox", new ArgumentNullException("e"), LogType.Error);
                return false;
            }

            // Tab or Return ends editing in the hosting grid; a null key argument is logged and
            // returns false.
            if ( e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return ) {
                return true;
            }
            return false;
        }

        public virtual void C1EditorUpdateBounds( Rectangle rc )
        {
            // Moves and sizes the editor to the grid cell rectangle supplied by the grid.
            Top = rc.Top;
            Left = rc.Left;
            Width = rc.Width;
            Height = rc.Height;
        }

        public virtual bool C1EditorValueIsValid()
        {
            // The grid always accepts the value; the control's own checks live in OnValidating and
            // OnLeave.
            return true;
        }

        #endregion

        [Browsable( true )]
        public Boolean Editable
        {
            get { return editable; }
            set
            {
                // True allows typing (Standard text editing through DropDownStyle), and false
                // turns the control into a pick-only list.
                if ( value )
                {
                    DropDownStyle = ComboBoxStyle.DropDown;
                }
                else
                {
                    DropDownStyle = ComboBoxStyle.DropDownList;
                }
                editable = value;
            }
        }

        /// <summary>
        /// When false, the code "0" behaves like no selection in the CodeValue setter, and the
        /// fallback code is "0". When true, "0" is looked up like any other code and the fallback
        /// is "-1".
        /// </summary>
        public Boolean UseZeroAsValidCodeValue { get; set; }

        public void ResetAndPrefill()
        {
            // Remembers whether this call is the one that first loads deltaField. Only in that
            // case does a mandatory field get validated straight away, so its error marker shows
            // without waiting for user input.
            Boolean newFieldInfo = deltaField == null;
            RefreshFieldInfo();
            PopulateComboBox();

            if ( newFieldInfo && deltaField != null && deltaField.Mandatory ) {
                OnValidating( new CancelEventArgs( false ) );
            }
        }

        public void InitLookupRef( Int32 lookupRefId )
        {
            // Replaces any existing lookup with one built directly from the reference id, using
            // the current EmptyAllowed and parameter values, and then fills the list.
            lookup = new Lookup( lookupRefId, EmptyAllowed, Parameter1, Parameter2,
                Parameter3, Name );

            PopulateComboBox();
        }

        public void InitManualLookup( String tableName, String codeColumnName,
            String decodeColumnName, String andClause, String[] orderByCols )
        {
            // Builds the lookup from an explicit table, its code and decode columns, an extra
            // condition and sort columns, replacing any previous lookup.
            lookup = new Lookup( tableName, codeColumnName, decodeColumnName, andClause,
                orderByCols, EmptyAllowed, Parameter1, Parameter2, Parameter3, Name );

            PopulateComboBox();
        }

        public void InitManualLookup( String tableName, String codeColumnName )
        {
            // Builds a lookup from a table and a single column.
            lookup = new Lookup( tableName, codeColumnName, EmptyAllowed, Parameter1,
                Parameter2, Parameter3, Name );

            PopulateComboBox();
        }

        protected virtual void PopulateComboBox()
        {
            // A control that has items but no lookup is left untouched, so hand-added items
            // survive.
            if ( lookup == null && Items.Count != 0 ) {
                return;
            }
            // Held true during population so the Text changes made here run the control's checks
            // without raising the base Validating event.
            updatevalue = true;
            if ( prefill )
            {
                Text = String.Empty;
            }

            Items.Clear();
            // Forces unsorted order so item i keeps matching lookup entry i.
            Sorted = false;

            // Without a lookup, or without its list, the error is logged, the items stay empty and
            // populated is not set.
            if ( lookup == null )
            {

                String[] t = { "Zenvedex combobox ", Name,
                                " has not created an instance of class Lookup (lookup).",
                                "\n", "Cannot populate combobox."  };

                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.UI.Controls.ComboBox", new ZenvedexException( CustomMessage.Message(t) ), LogType.Error);
                
            }
            else if ( lookup.CodeDecodeList == null )
            {
                String[] t =
                        { "Zenvedex combobox ", Name,
                                " has not created an instance of class NameValueCollection (codeDecodeList).",
                                "\n", "Cannot populate combobox."  };

                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.UI.Controls.ComboBox", new ZenvedexException( CustomMessage.Message(t) ), LogType.Error);
                
            }
            else
            {
                BeginUpdate();

                for ( Int32 i = 0; i < lookup.CodeDecodeList.Count; i++ )
                {
                    String[] myValues;
                    myValues = lookup.CodeDecodeList.GetValues( i );

                    if ( AllowMultipleCodeEntries ) {

                        foreach ( String myValue in myValues ) {
                            Items.Add( myValue );
                        }
                    }
                    else if ( myValues.Length > 1 ) {
                        Items.Add( myValues[1] );
                    }
                    else {
                        Items.Add( myValues[0] );
                    }
                }

                if (AllowMultipleCodeEntries)
                {
                    // The items are copied out, sorted with the default comparer and added back.
                    // After this, item positions no longer follow lookup entries.
                    List<object> objects = new List<object>();

                    foreach (object item in Properties.Items)
                    {
                        objects.Add(item);
                    }

                    objects.Sort();
                    Properties.Items.Clear();
                    foreach (object obj in objects)
                    {
                        Properties.Items.Add(obj);
                    }

                   

                }

                EndUpdate();

                // Auto-complete is switched on only for fully prefilled lists, not for filtered
                // ones.
                if ( !Properties.AutoComplete && prefill ) {
                    Properties.AutoComplete = true;
                }

                // From here on CodeValue, DecodeValue and GetDecodeValue read the lookup instead
                // of the stored codevalue.
                populated = true;
            }
            updatevalue = false;
        }

        protected override void OnEnter( EventArgs e )
        {
            // Only a control without a lookup loads on entry. The list is loaded when Prefill is
            // on, or when Prefill is off and some text is present. The text then acts as the
            // filter, followed by "=".
            if ( lookup == null ) {
                BeginUpdate();
                // Any existing text is kept as the code, so that it can be reselected after the
                // reload clears the text.
                if (codevalue == null || String.IsNullOrEmpty(codevalue)) {
                    codevalue = Text;
                }
                if ( prefill || ( !prefill & !String.IsNullOrEmpty( Text ) ) ) {
                    addEquals = true;
                    ResetAndPrefill();
                }
                // Reapplying the saved code selects its matching item in the freshly loaded list.
                if (codevalue != null && !String.IsNullOrEmpty(codevalue)) {
                    CodeValue = codevalue;
                }
                EndUpdate();
            }
            // Marks that focus has just arrived. OnKeyUp's short-text Tab branch ignores
            // keystrokes while this is set, and the next other keystroke or a Tab key press clears
            // it.
            entering = true;
            base.OnEnter( e );
        }

        protected override bool IsInputKey( Keys keyData )
        {
            // With Prefill off, Tab is kept by the control while the text contains "=" or is
            // shorter than three characters, so OnKeyUp can load the filtered list instead of
            // focus moving on.
            if ( ( keyData == Keys.Tab ) && ( !prefill ) )
            {
                if ( Text.Contains( "=" ) || Text.Length < 3 )
                    return true;
            }

            return base.IsInputKey( keyData );
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            // Up or Down on empty text opens the popup instead of stepping through items.
            if ( String.IsNullOrEmpty( Text ) ) {
                if ( e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ) {
                    ShowPopup();
                }
            }
            base.OnKeyDown( e );
        }

        protected override void OnKeyPress( KeyPressEventArgs e )
        {
            // Marking Tab as handled keeps a tab character out of the text; entering is cleared so
            // the next Tab key-up counts.
            if ( e.KeyChar == '\t' )
            {
                entering = false;
                e.Handled = true;
            }
            base.OnKeyPress( e );
        }

        protected override bool OnInvalidValue( Exception sourceException )
        {
            // When the control's own validity holds, true is returned and the base invalid-value
            // handling is skipped.
            if (Valid)
                return true;
            else
            return base.OnInvalidValue( sourceException );
        }

        protected override void OnKeyUp( KeyEventArgs e )
        {
           // Tab on text containing "=" switches to full prefill and reloads the list. If exactly
           // one real item results, it is chosen and focus moves on: a single item when empty is
           // not allowed, or the item after the first when it is. This matches CodeValue treating
           // entry 1 as the first valid one.
           if ( ( e.KeyCode == Keys.Tab ) && ( Text.Contains( "=" ) ) )
           {
               prefill = true;
               addEquals = false;
               DroppedDown = false;
               ResetAndPrefill();

               if ( Items.Count == 1 && EmptyAllowed == false )
               {
                   // Focus moves on through the grandparent container when there is one, and
                   // otherwise through the parent.
                   SelectedIndex = 0 ;
                   ( Parent.Parent ?? Parent ).SelectNextControl( this, true, true, true, true );
               }
               else
               if ( Items.Count == 2 && EmptyAllowed == true )
               {
                   SelectedIndex = 1;
                   ( Parent.Parent ?? Parent ).SelectNextControl( this, true, true, true, true );
               }
               else
               {
                   // With several candidates, the text is cleared and the popup is opened so the
                   // user picks one.
                   SelectionStart = Text.Length;
                   Text = "";
                   DroppedDown = true;
               }
           }
           else
           {
#pragma warning disable 642
               // Once the third letter, digit or space is typed and nothing is selected, the list
               // is fetched using the typed text plus "=" as a filter. The text and caret are put
               // back because the reload clears them.
               if ( Text.Length == 3 && !Text.Contains( "=" ) && 
                   ( ( char.IsLetterOrDigit( ( Char ) e.KeyValue  ) || ( char.IsWhiteSpace( ( Char ) e.KeyValue ) ) ) &&
                     ( e.KeyCode != Keys.Back && e.KeyCode != Keys.Tab  && SelectedIndex < 0 ) ) ) 
#pragma warning restore 642
               {
                   addEquals = true;
                   // The caret position is saved here, before the reload resets the text.
                   Int32 current = SelectionStart;
                   String temp = Text;
                   ResetAndPrefill();
                   DroppedDown = true;
                   Text = temp;
                   SelectionStart = current;
               }

              else if ( Text.Length < 3 && !Text.Contains( "=" ) && e.KeyCode == Keys.Tab && !entering )
               {
                   // Tab on fewer than three characters without "=", after the first keystroke
                   // since entering, loads the list filtered by the short text without "=". A lone
                   // real item is selected the same way as above, and focus moves on whether or
                   // not anything was selected.
                   addEquals = false;
                   DroppedDown = false;
                   ResetAndPrefill();
                   if ( Items.Count == 1 && EmptyAllowed == false )
                   {
                       SelectedIndex = 0;
                   }
                   else
                       if ( Items.Count == 2 && EmptyAllowed == true )
                       {
                           SelectedIndex = 1;
                       }
                   ( Parent.Parent ?? Parent ).SelectNextControl( this, true, true, true, true );
               }
               else
               {
                   // Any other keystroke ends the just-entered state.
                   entering = false;
               }
           }

           base.OnKeyUp( e );
        }

        protected override void OnLeave( EventArgs e )
        {
            // Re-checks on leaving. Empty mandatory content sets the "Mandatory field" error.
            // Otherwise, non-empty text that is neither an item nor backed by a selection is
            // invalid. Unlike OnValidating, an earlier error is not cleared first.
            valid = true;
            DroppedDown = false;
            if ( (!EmptyAllowed) && IsEmpty)
            {   
                valid = false;
                MandatoryProvider.SetError( this, "Mandatory field" );

                // The validation list is updated only for named controls, together with the route
                // found for this control.
                if ( !String.IsNullOrEmpty (Name) ) {
                    Validation.ValidateControl( Tools.Init.ValidationList, this,
                        "Mandatory field", ValidationType.Mandatory, Tools.Init.FindRoute( this ) );
                }
            }
            else
                if (ValidateAgainstList && !( Items.IndexOf( Text ) != -1 || ( SelectedIndex != -1 )) && !String.IsNullOrEmpty( Text ))
                {
                    valid = false;
                }
            base.OnLeave( e );
        }

        #region fast string matching

        //Binary Search is much more efficient in finding entries in a sorted list, because we can go directly to the
        //middle and regulate from there where ever we are on the line.

        private Boolean CompareTextWithList( String text, Int32 startindex, Int32 endindex )
        {
            // Searches the inclusive range startindex..endindex and assumes Items are in ascending
            // case-insensitive order. Each step narrows first by the first character, then by the
            // whole string. An empty list never matches.
            if ( Items.Count != 0 )
            {
                // Ranges that have narrowed to two adjacent indices are compared with both.
                if ( startindex == endindex - 1 )
                {
                    return String.Compare( text, ( ( String ) Items[startindex] ), true, System.Globalization.CultureInfo.InvariantCulture ) == 0
                        || String.Compare( text, ( ( String ) Items[endindex] ), true, System.Globalization.CultureInfo.InvariantCulture ) == 0;
                }

                if ( startindex != endindex && !string.IsNullOrEmpty( text ) )
                {
                    // For range 0..9, current is 4. A smaller text recurses on 0..4 and a larger
                    // one on 4..9, so current stays in both halves until the range shrinks to two
                    // adjacent indices.
                    Int32 current = ( endindex - startindex ) / 2 + startindex;

                    Int32 comparison1 =
                       String.Compare( text.Substring( 0, 1 ), ( ( String ) Items[current] ).Substring( 0, 1 ), true, System.Globalization.CultureInfo.InvariantCulture );
                    if ( comparison1 < 0 )
                        return CompareTextWithList( text, startindex, current );
                    if ( comparison1 > 0 )
                        return CompareTextWithList( text, current, endindex );

                    if ( String.Compare( text, ( ( String ) Items[current] ), true,
                       System.Globalization.CultureInfo.InvariantCulture ) != 0 )
                    {
                        Int32 comparison2 = String.Compare( text, ( ( String ) Items[current] ), true,
                            System.Globalization.CultureInfo.InvariantCulture );
                        if ( comparison2 < 0 )
                            return CompareTextWithList( text, startindex, current );
                        // If the full-string comparison says neither smaller nor unequal, false is
                        // returned; otherwise the upper half is searched.
                        return comparison2 > 0 && CompareTextWithList( text, current, endindex );
                    }
                    return true;
                }
                // Reached when the range is a single index, such as 0..0, or when the text is
                // empty; in both cases only Items[startindex] is compared.
                return String.Compare( text, ( ( String ) Items[startindex] ), true, System.Globalization.CultureInfo.InvariantCulture ) == 0;
            }
            return false;
        }

        #endregion

        protected override void OnValidating( CancelEventArgs e )
        {
            // Starts by clearing any earlier mandatory error and validation entry, so a corrected
            // control loses its marker.
            valid = true;
            MandatoryProvider.SetError( this, String.Empty );
            if ( !String.IsNullOrEmpty( Name ) )
            {
                Validation.ValidateControl( Tools.Init.ValidationList, this, String.Empty , ValidationType.Mandatory, null);
            }

            // Empty mandatory content is flagged. Otherwise, non-empty text is invalid only if
            // both exact IndexOf and the case-insensitive search fail.
            if ( !EmptyAllowed && IsEmpty )
            {
                valid = false;
                MandatoryProvider.SetError( this, "Mandatory field" );

                if ( !String.IsNullOrEmpty (Name ) ) {
                Validation.ValidateControl( Tools.Init.ValidationList, this,
                    "Mandatory field", ValidationType.Mandatory, Tools.Init.FindRoute( this ) );
                }
            }
            else 
            if ( ValidateAgainstList && Items.IndexOf( Text ) == -1
            && !CompareTextWithList( Text, 0, Items.Count - 1 ) && !String.IsNullOrEmpty( Text ) ) {
                valid = false;
            }
            // Base Validating handlers run only for validation that the control's own updates did
            // not trigger.
            if (updatevalue == false) {
                base.OnValidating( e );
            }
        }
      

        [Bindable( true, BindingDirection.TwoWay )]
        [Browsable( false )][DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public String CodeValue
        {
            get
            {
                // Multiple entries are sorted, so their text is looked up among each code's
                // values; otherwise item i matches entry i of the lookup's list.
                if ( populated )
                {
                    if ( AllowMultipleCodeEntries )
                    {
                        for ( Int32 i = 0; i < lookup.CodeDecodeList.Count; i++ )
                        {
                            if ( Array.IndexOf( lookup.CodeDecodeList.GetValues( i ), Text ) != -1 )
                                return lookup.CodeDecodeList.GetKey( i );
                        }
                    }
                    try
                    {
                        // IndexOf gives -1 for text that is not an item, and GetKey(-1) then
                        // throws ArgumentOutOfRangeException, which leads to the fallback below.
                        return lookup.CodeDecodeList.GetKey( Items.IndexOf( Text ) );
                    }
                    catch ( ArgumentOutOfRangeException )
                    {
                        // The fallback looks at the first real key. If it parses as an integer,
                        // the result is "0", or "-1" with UseZeroAsValidCodeValue; otherwise it is
                        // "". For example, with EmptyAllowed and key "12" at entry 1, the result
                        // is "0".
                        Int32 firstValidItem;
                        if ( EmptyAllowed && populated )
                        {
                            firstValidItem = 1;
                        }
                        else
                        {
                            firstValidItem = 0;
                        }

                        Int32 integerValue;
                        if ( lookup.CodeDecodeList.Count > firstValidItem
                                && lookup.CodeDecodeList.Count > 0
                                && Int32.TryParse( lookup.CodeDecodeList.GetKey( firstValidItem ), out integerValue ) )
                        {
                            if (UseZeroAsValidCodeValue)
                                return "-1";
                            else
                            return "0";
                        }
                        else
                        {
                            return "";
                        }
                    }
                }
                else
                {
                    // Before population, the last code stored by the setter or captured on entry
                    // is returned.
                    return codevalue;
                }
            }
            set
            {
                if ( lookup == null ) 
                {
                    // Without a lookup, only the display text can be set, through the default
                    // lookup table; the code is still stored below.
                    if (!OnlyDisplayValue(value)) {
                    }
                }
                else if ( lookup.CodeDecodeList == null )
                {
                    String[] t = { "Zenvedex combobox ", Name,
                                   " has not created an instance of class NameValueCollection (codeDecodeList).",
                                   "\n", "Cannot set CodeValue: ", value };

                    LoggerFactory.Instance.CreateLogger().Log("Zenvedex.UI.Controls.ComboBox", new ZenvedexException( CustomMessage.Message(t) ), LogType.Error);
                    
                }
                else if ((!UseZeroAsValidCodeValue && value == "0") || String.IsNullOrEmpty(value))
                {
                    // An empty code, or "0" when zero isn't a valid code, clears the selection.
                    SelectedIndex = -1;
                }
                else
                {
                    try
                    {
                        // GetValues returns null for a code that isn't in the list. Indexing that
                        // null throws NullReferenceException, which hands the code to
                        // TryAddingCodeDecodeValues.
                        String[] decodeValues = lookup.CodeDecodeList.GetValues(value);
                        String decodeValue = decodeValues[!AllowMultipleCodeEntries && decodeValues.Length > 1 ? 1 : 0];
                        SelectedIndex = Items.IndexOf( decodeValue );
                    }
                    catch ( NullReferenceException ) {
                        TryAddingCodeDecodeValues(value);
                    }
                }
                // The code is stored, and valid is set to true, on every path, including the one
                // that only logs.
                codevalue = value;
                valid = true;
            }
        }

        void TryAddingCodeDecodeValues(String codeValue)
        {
            // Makes an unknown code displayable by adding it to the lookup. If the code and decode
            // columns are the same, the code is its own decode; otherwise the decode comes from
            // the default lookup table. The list is then rebuilt and the new item selected. With
            // neither, nothing changes.
            if ( lookup.CodeAndDecodeColumnNamesEqual && lookup.CodeColumnName != null )
            {
                lookup.CodeDecodeList.Add(codeValue, codeValue);
                PopulateComboBox();
                SelectedIndex = Items.IndexOf(codeValue);
            }
            else
            {
                if (DefaultLookup != DefaultLookupTableFactory.Table.None) {
                    LookupTable defaultTable = 
                        DefaultLookupTableFactory.GetDefaultLookUpFrom(DefaultLookup);
                    String decodeValue = defaultTable.GetDecodeValue(codeValue);

                    lookup.CodeDecodeList.Add(codeValue, decodeValue);
                    PopulateComboBox();
                    SelectedIndex = Items.IndexOf(decodeValue);
                }
            }
        }

        [Browsable( true )]
        [DefaultValue( Tools.DefaultLookupTableFactory.Table.None )]
        public Tools.DefaultLookupTableFactory.Table DefaultLookup
        {
            get
            {
                return defaultLookup;
            }
            set
            {
                defaultLookup = value;
            }
        }


        [Bindable( true, BindingDirection.TwoWay )]
        [Browsable( false )]
        public String DecodeValue
        {
            get
            {
                // Reads the lookup entry at the text's position in Items, which assumes item order
                // matches lookup order.
                if ( populated && SelectedIndex != -1 )
                {
                    return lookup.CodeDecodeList[Items.IndexOf(Text)].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>Gets the decode for the given code in the lookup.</summary>
        /// <param name="code">Code to lookup.</param>
        /// <returns>The decode.</returns>
        public String GetDecodeValue( String code )
        {
            if ( populated )
            {
                // Looks the code up by key, only after population; before that the result is an
                // empty string.
                return lookup.CodeDecodeList[code];
            }

            return "";
        }

        [Browsable( true )]
        public Boolean ValidateAgainstList
        {
            get
            {
                return validateAgainstList;
            }
            set
            {
                validateAgainstList = value;
            }
        }

        [Browsable( false )]
        public String OrganisationFullName
        {
            get
            {
                Tools.ComboBoxData ComboBoxData = new Tools.ComboBoxData();
                // Parses CodeValue as an invariant-culture integer, so this needs a numeric code;
                // Int32.Parse throws on an empty or non-numeric one.
                return ComboBoxData.OrganisationFullName( Int32.Parse( CodeValue, System.Globalization.CultureInfo.InvariantCulture ) );
            }
        }
                
        [Browsable( true )]
        public String Parameter1
        {
            get
            {
                return parameter1;
            }
            set
            {
                parameter1 = value;
                // Only Parameter1 is forwarded to an existing lookup. Changes to Parameter2 and
                // Parameter3 take effect only in lookups built afterwards.
                if (lookup != null)
                {
                    lookup.Parameter1 = value;
                }
            }
        }

        [Browsable( true )]
        public String Parameter2
        {
            get
            {
                return parameter2;
            }
            set
            {
                parameter2 = value;
            }
        }

        [Browsable( true )]
        public String Parameter3
        {
            get
            {
                return parameter3;
            }
            set
            {
                parameter3 = value;
            }
        }

        [DefaultValue( true )]
        [Browsable( true )]
        public Boolean Prefill
        {
            get
            {
                return prefill;
            }
            set
            {
                prefill = value;
            }
        }

        [Obsolete( "Die." )]
        [EditorBrowsable( EditorBrowsableState.Never )]
        public SqlConnection SqlConnection
        {
            get
            {
                return sqlConnection;
            }
            set
            {
                sqlConnection = value;
            }
        }

        private Boolean entering;
        private Boolean formattingEnabled;
        private ComboBoxStyle dropDownStyle;

        protected override void OnMouseHover( EventArgs e )
        {
            // While the debug switch is on, hovering shows a field tip, which is closed again when
            // the mouse leaves.
            if ( DebugControl.DebugFieldsSwitch.Enabled )
            {
                fielddebug = FieldDebug.ShowFieldTip( this );
            }
            base.OnMouseHover( e );
        }

        protected override void OnMouseLeave( EventArgs e )
        {
            if (fielddebug != null)
            {
                fielddebug.Close();
            }
            base.OnMouseLeave( e );
        }

        public virtual void RefreshDeltaFieldInfo()
        {
            // Loads the field metadata without touching the lookup. It sets MaxLength and tightens
            // emptyAllowed, then either disables the control or shows the field's notes. Nothing
            // happens until logon is established and FieldId is set.
            if ( Logon.Established && FieldId != 0 )
            {
                deltaField = new DeltaField( FieldId );

                MaxLength = deltaField.FieldSize;
                emptyAllowed = emptyAllowed && !deltaField.Mandatory;

                if ( deltaField.Disabled )
                {
                    Enabled = false;
                }
                else
                {
                    if ( !String.IsNullOrEmpty( deltaField.Notes ) )
                    {
                        NoteProvider.SetError( this, deltaField.Notes );
                    }
                
                    if ( deltaField != null && deltaField.Mandatory )
                    {
                        // A mandatory field is validated at once so its marker shows. updatevalue
                        // keeps this internal check from raising the base Validating event.
                        updatevalue = true;
                        OnValidating(new System.ComponentModel.CancelEventArgs(false));
                        updatevalue = false;
                    }
                }
            }
        }

        /// <summary>
        /// Result of the last validation pass; Valid combines it with MandatorySatisfied.
        /// </summary>
        private Boolean valid = true;
        /// <summary>
        /// Last code stored through CodeValue or taken from Text on entry, and returned by
        /// CodeValue before population.
        /// </summary>
        private String codevalue;
        private Boolean updatevalue;
        /// <summary>
        /// Whether filtered lookups append "=" to the typed text; set by OnEnter and OnKeyUp.
        /// </summary>
        private Boolean addEquals;

        public virtual void RefreshFieldInfo()
        {
            // For example, typed "abc" with addEquals gives the filter "abc=", and without it
            // gives "abc".
            String equal;
            if (addEquals) {
                equal = "=";
            }
            else
            {
                equal = "";
            }

            // FieldId's lookup reference takes precedence over LookupRef. The first load uses
            // GetLookUpInfo and later ones use GetLookUpInfoRefresh with the prefill flag. Without
            // Prefill, the text plus the optional "=" is passed as the filter. Nothing loads
            // without logon or when both ids are zero.
            if ( Logon.Established )
            {
                if ( FieldId != 0 )
                {
                    deltaField = new DeltaField( FieldId );
                    MaxLength = deltaField.FieldSize;

                    if ( lookup == null ) {
                        if ( prefill )
                        {
                            lookup = LookUpCache.GetLookUpInfo(deltaField.LookupReference, EmptyAllowed, Parameter1,
                                Parameter2, Parameter3, Name);
                        }
                        else if ( !prefill )
                            lookup = LookUpCache.GetLookUpInfo(deltaField.LookupReference, EmptyAllowed, Parameter1, Parameter2,
                                Parameter3, Name, Text + equal);
                    }
                else
                    {
                        if ( prefill )
                        {
                            lookup = LookUpCache.GetLookUpInfoRefresh(deltaField.LookupReference, EmptyAllowed,
                                Parameter1, Parameter2, Parameter3, Name, prefill);
                        }
                        else if ( !prefill )
                            lookup = LookUpCache.GetLookUpInfoRefresh(deltaField.LookupReference, EmptyAllowed, Parameter1,
                                Parameter2, Parameter3, Name, Text + equal, prefill);
                    }

                    emptyAllowed = emptyAllowed && !deltaField.Mandatory;

                    if ( deltaField.Disabled )
                    {
                        Enabled = false;
                    }
                    else if ( !String.IsNullOrEmpty( deltaField.Notes ) ) 
                    {
                        NoteProvider.SetError( this, deltaField.Notes );
                    }
                }
                else if ( LookupRef != 0 )
                {
                    if ( lookup == null )
                    {
                        if ( prefill )
                        {
                            lookup = LookUpCache.GetLookUpInfo( lookupRefId, EmptyAllowed, Parameter1,
                                Parameter2, Parameter3, Name );
                        }
                        else if ( !prefill )
                            lookup = LookUpCache.GetLookUpInfo( lookupRefId, EmptyAllowed, Parameter1, Parameter2,
                                Parameter3, Name, Text + equal );
                    }
                    else
                    {
                        if ( prefill )
                        {
                            lookup = LookUpCache.GetLookUpInfoRefresh( lookupRefId, EmptyAllowed,
                                Parameter1, Parameter2, Parameter3, Name, prefill );
                        }
                        else if ( !prefill )
                        {
                            lookup = LookUpCache.GetLookUpInfoRefresh( lookupRefId, EmptyAllowed, Parameter1,
                                Parameter2, Parameter3, Name, Text + equal, prefill );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Better not to use it. Will only pick up things in the DEfaultlookuptable.
        /// If no default lookup table is set it will do nothing at all.
        /// </summary>
        /// <param name="codeValue">Match given on code value</param>
        private Boolean OnlyDisplayValue(String codeValue)
        {
            if (DefaultLookup != DefaultLookupTableFactory.Table.None) {
                // Text is set while updatevalue is raised, so the Text setter's validation doesn't
                // fire the base Validating event. Returns whether a default table was used.
                updatevalue = true;
                LookupTable defaultTable =
                    DefaultLookupTableFactory.GetDefaultLookUpFrom(DefaultLookup);
                String decodeValue = defaultTable.GetDecodeValue(codeValue);

                Text = decodeValue;
                updatevalue = false;

                return true;
            }
            return false;

        }

        protected override void OnEnabledChanged( EventArgs e )
        {
            base.OnEnabledChanged( e );
        }

        [Bindable( true, BindingDirection.TwoWay )]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Records whether this assignment empties text that was filled, for example
                // "Alpha" to "", so that clearing still triggers full validation.
                Boolean clearingFilledText = (value == null || (String.IsNullOrEmpty(value))) &&
                     (!String.IsNullOrEmpty(base.Text));

                base.Text = value;

                // Validation runs only once field info or a lookup exists. Setting empty text on
                // already-empty text just sets valid from EmptyAllowed, without clearing or
                // showing errors.
                if ( deltaField != null || lookup != null)
                {
                    if ( (value != null && !String.IsNullOrEmpty(value)) ||
                        clearingFilledText)
                    {
                        OnValidating(new System.ComponentModel.CancelEventArgs(false));
                    }
                    else
                    {
                        if (!EmptyAllowed)
                        {
                            valid = false;
                            return;
                        }

                        valid = true;
                    }
                }
            }
        }

        [DefaultValue( false )]
        public Boolean FormattingEnabled
        {
            get
            {
                return formattingEnabled;
            }
            set
            {
                formattingEnabled = value;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DefaultValue( ComboBoxStyle.DropDownList )]
        public ComboBoxStyle DropDownStyle
        {
            get
            {
                return dropDownStyle;
            }
            set
            {
                // Simple is treated like DropDown, and both allow typing; DropDownList disables
                // the text editor.
                if ( value == ComboBoxStyle.DropDown || value == ComboBoxStyle.Simple )
                {
                    Properties.TextEditStyle = TextEditStyles.Standard;
                }
                else if
                    ( value == ComboBoxStyle.DropDownList )
                {
                    Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                }

                dropDownStyle = value;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Editor( "System.Windows.Forms.Design.StringCollectionEditor, System.Design"
            , typeof( System.Drawing.Design.UITypeEditor ) )]
        [Localizable( true )]
        [Category( "Data" )]
        [Description( "Gets the collection of items displayed by the current combo box editor." )]
        public ComboBoxItemCollection Items
        {
            // Exposes the DevExpress item collection, so populating and searching work on
            // Properties.Items directly.
            get { return Properties.Items; }
        }

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [EditorBrowsable( EditorBrowsableState.Never )]
        public Boolean DroppedDown
        {
            get
            {
                // Reports open only while a popup form exists and is visible; closing hides that
                // form if one was created.
                return PopupForm != null && PopupForm.Visible;
            }
            set
            {
                if ( value )
                {
                    ShowPopup();
                }
                else if ( PopupForm != null )
                {
                    PopupForm.Visible = false;
                }
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DefaultValue(false)]
        public Boolean Sorted
        {
            get
            {
                return Properties.Sorted;
            }
            set
            {
                Properties.Sorted = value;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public new Int32 MaxLength
        {
            get { return Properties.MaxLength; }
            set { Properties.MaxLength = value; }
        }

        /// <summary>
        /// Finds an exact match for the given string.
        /// Does not comply with "onecode = c" matching.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [SuppressMessage( "Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.Equals(System.String,System.StringComparison)" )]
        public Int32 FindStringExact( String s )
        {
            // Matching is case-sensitive in the invariant culture and skips null items. The first
            // matching index is returned, or -1 if none matches.
            for ( Int32 i = 0; i < Properties.Items.Count; i++ )
            {
                if ( Properties.Items[i] != null
                    && Properties.Items[i].ToString().Equals( s, StringComparison.InvariantCulture ) )
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
