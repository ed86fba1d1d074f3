/*
 * Provides a search panel made of a vertical property grid with Clear and Search buttons beneath
 * it. Callers bind a criteria object through DataSource. Search, or Enter in the grid while Search
 * is enabled, reads the grid's current DataSource and raises OnSearchClick with it. Clear nulls
 * the values of visible rows, including nested ones, before raising OnClearClick. Entering the
 * control or editing a cell passes the Search button to the inherited SetButtonFocus, and two
 * layout handlers widen the record column to use spare width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using Zenvedex.nTier.Framework.Client.UI.Controls;

namespace Zenvedex.nTier.Framework.Client.Controls {
    public class SearchGridControl : BaseControl, IGridEvents {
        private IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnClear;
        private DevExpress.XtraEditors.SimpleButton btnSearch;
        private Zenvedex.nTier.Framework.Client.UI.Controls.VerticalGridControl verticalGridControl;

        #region Constructor

        public SearchGridControl() : base() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both constructors run InitializeComponent, so the grid and buttons exist before any
        /// property or method here touches them; this overload only forwards the controller to the
        /// base.
        /// </summary>
        public SearchGridControl(MessageController controller) : base(controller) {
            this.InitializeComponent();
        }

        #endregion Constructor

        #region Properties

        public bool ResizeRowHeaders {
            set {
                this.verticalGridControl.OptionsBehavior.ResizeRowHeaders = value;
            }
            get {
                return this.verticalGridControl.OptionsBehavior.ResizeRowHeaders;
            }
        }

        /// <summary>
        /// Set only by btnSearch_Click to the grid's DataSource at click time; it has no access
        /// modifier, so it is private to this class.
        /// </summary>
        object GetSearchCriteria {
            get;
            set;
        }

        /// <summary>
        /// Get or set the data source.
        /// </summary>
        public object DataSource {
            get {
                return this.verticalGridControl.DataSource;
            }
            set {
                // Existing rows are removed before rebinding so rows from an earlier source are
                // not kept alongside the new binding; BestFit then sizes columns to the new
                // content.
                this.verticalGridControl.Rows.Clear();
                this.verticalGridControl.DataSource = value;
                this.verticalGridControl.BestFit();
            }
        }

        /// <summary>
        /// Get or set the list of mandatory fields.
        /// </summary>
        public override List<string> MandatoryFields {
            get {
                return base.MandatoryFields;
            }
            set {
                base.MandatoryFields = value;
            }
        }

        public Zenvedex.nTier.Framework.Client.UI.Controls.VerticalGridControl VerticalGridControl {
            get {
                return this.verticalGridControl;
            }
            set {
                this.verticalGridControl = value;
            }
        }

        public bool FixHeaderRowHeight {
            get {
                // Inverse view of the same option that ResizeRowHeaders exposes, so setting either
                // one changes the other.
                return !this.verticalGridControl.OptionsBehavior.ResizeRowHeaders;
            }
            set {
                this.verticalGridControl.OptionsBehavior.ResizeRowHeaders = !value;
            }
        }

        public bool EnableButtons {
            set {
                // Write-only; both buttons always share one state, and disabling them also stops
                // the Enter key from starting a search, since the KeyDown handler checks
                // btnSearch.Enabled.
                this.btnClear.Enabled = this.btnSearch.Enabled = value;
            }
        }

        #endregion Properties

        #region Event Handler

        /// <summary>
        /// Setting focus on Search button when cell value is updated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void verticalGridControl_CellValueChanged(object sender, CellValueChangedEventArgs e) {
            this.SetButtonFocus(this, this.btnSearch);
        }

        /// <summary>
        /// Setting focus on the Search button when verticalGridControl gets focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void verticalGridControl_Enter(object sender, EventArgs e) {
            this.SetButtonFocus(this, this.btnSearch);
        }

        /// <summary>
        /// Setting focus on the Search button when SearchGridControl gets focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchGridControl_Enter(object sender, EventArgs e) {
            // The handler is wired to this control's own Enter event, so sender is this control
            // and the cast succeeds.
            this.SetButtonFocus((Control)sender, this.btnSearch);
        }

        /// <summary>
        /// Will fire "Searh" button click event when "Enter" key is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void verticalGridControl_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return && this.btnSearch.Enabled) {
                // Null is passed as the event args; btnSearch_Click ignores its args, and Handled
                // stops the grid from processing the key itself.
                this.btnSearch_Click(this, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clear the existing values from the VerticalGridControl.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, EventArgs e) {
            this.ClearData();

            // Raised after ClearData, so subscribers see the already-cleared rows.
            if (this.OnClearClick != null) {
                this.OnClearClick(sender, e);
            }
        }

        /// <summary>
        /// Get the searchcriteria value in the fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e) {
            this.GetSearchCriteria = this.verticalGridControl.DataSource;

            if (this.OnSearchClick != null) {
                // Subscribers get the grid's DataSource wrapped in SearchClickEventArgs; with no
                // subscriber the click only stores it in GetSearchCriteria.
                this.OnSearchClick(sender, new SearchClickEventArgs(this.GetSearchCriteria));
            }
        }

        /// <summary>
        /// Sets the remainder space to Search Grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void verticalGridControl_Resize(object sender, EventArgs e) {
            var client = this.verticalGridControl.ViewInfo.ViewRects.Client;

            // Looks for an empty area flush with the client's top-right corner and wider than the
            // record column, then adds its width. Example: RecordWidth 100 and a 150-wide empty
            // strip gives 250. Only the first match is used; if none is wider, nothing changes.
            foreach (var rect in this.verticalGridControl.ViewInfo.ViewRects.EmptyRects) {
                if (rect.Right == client.Right && rect.Top == client.Top
                    && this.verticalGridControl.RecordWidth < rect.Width) {
                    this.verticalGridControl.RecordWidth = this.verticalGridControl.RecordWidth + rect.Width;
                    break;
                }
            }
        }

        #endregion Event Handler

        #region Methods

        /// <summary>
        /// Rows whose FieldName is in the list become visible and the rest are hidden; for rows A,
        /// B, C and list [A, C], B alone is hidden. A null or empty list leaves all rows as they
        /// are, and only top-level rows are examined, not child rows.
        /// </summary>
        public void SetDisplayRows(List<string> displayRows) {
            if (displayRows != null && displayRows.Count > 0 && this.verticalGridControl.Rows != null) {
                foreach (string display in displayRows) {
                    for (int index = 0; index < this.verticalGridControl.Rows.Count; index++) {
                        if (this.verticalGridControl.Rows[index].Properties.FieldName.Equals(display)) {
                            this.verticalGridControl.Rows[index].Visible = true;
                        }
                        else if (!displayRows.Contains(this.verticalGridControl.Rows[index].Properties.FieldName)) {
                            this.verticalGridControl.Rows[index].Visible = false;
                        }
                    }
                }
            }
        }

        public void ClearData() {
            this.ClearAllRows(this.verticalGridControl.Rows);
        }

        /// <summary>
        /// Recursively clears all rows.
        /// </summary>
        /// <param name="vGridRows"></param>
        private void ClearAllRows(VGridRows vGridRows) {
            // Values are nulled only on visible rows, but children are visited whatever their
            // parent's visibility, so a visible child under a hidden parent is still cleared.
            if (vGridRows != null && vGridRows.Count > 0) {
                for (int index = 0; index < vGridRows.Count; index++) {
                    if (vGridRows[index].Visible) {
                        vGridRows[index].Properties.Value = null;
                    }

                    if (vGridRows[index].HasChildren) {
                        this.ClearAllRows(vGridRows[index].ChildRows);
                    }
                }
            }
        }

        public void AddChildRows(string fieldName, List<EditorRow> rows) {
            // Does nothing for an empty field name, a null list, a grid without rows, or a field
            // not found.
            if (!string.IsNullOrEmpty(fieldName) && rows != null && this.verticalGridControl.Rows != null && this.verticalGridControl.Rows.Count > 0) {
                var row = this.verticalGridControl.Rows.GetRowByFieldName(fieldName);
                if (row != null) {
                    // The row's FieldName is blanked and it becomes an unbound string row with an
                    // empty value, so afterwards it can no longer be found by that field name; the
                    // given rows are appended as its children.
                    row.Properties.FieldName = string.Empty;
                    row.Properties.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    row.Properties.Value = string.Empty;
                    row.ChildRows.AddRange(rows.ToArray());
                }
            }
        }

        public DevExpress.XtraVerticalGrid.Rows.BaseRow GetRowByFieldName(string fieldName) {
            // Returns null when the grid has no rows; otherwise it returns whatever the grid's own
            // lookup returns.
            if (this.verticalGridControl.Rows != null && this.verticalGridControl.Rows.Count > 0) {
                return this.verticalGridControl.Rows.GetRowByFieldName(fieldName);
            }

            return null;
        }

        public void BestFit() {
            if (this.verticalGridControl != null) {
                this.verticalGridControl.BestFit();
            }
        }

        #endregion Methods

        #region EventHandlers

        /// <summary>
        /// Occurs when the Clear button is clicked.
        /// </summary>
        public event EventHandler OnClearClick;

        /// <summary>
        /// Occurs when the Search button is clicked.
        /// </summary>
        public event SearchClickEventHandler OnSearchClick;

        #endregion EventHandlers

        #region Properties
        public List<string> DisplayColumns { get; set; }
        #endregion

        private void verticalGridControl_RowHeaderWidthChanged(object sender, EventArgs e) {
            // Gives the record column the control's width minus the header width and a 10-pixel
            // margin; Width 263 with RowHeaderWidth 100 gives 153.
            this.verticalGridControl.RecordWidth = Width - this.verticalGridControl.RowHeaderWidth - 10;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and buttons, wires every event handler in this class, and sets tab order
        /// Search (3), Clear (4), grid (5); grid setup is bracketed by BeginInit/EndInit and layout
        /// is suspended until all three controls are added.
        /// </summary>
        private void InitializeComponent() {
            this.verticalGridControl = new Zenvedex.nTier.Framework.Client.UI.Controls.VerticalGridControl();
            this.btnClear = new DevExpress.XtraEditors.SimpleButton();
            this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
            ((ISupportInitialize)this.verticalGridControl).BeginInit();
            this.SuspendLayout();
            // 
            // verticalGridControl
            // 
            this.verticalGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.verticalGridControl.Location = new Point(3, 3);
            this.verticalGridControl.Name = "verticalGridControl";
            this.verticalGridControl.Size = new Size(257, 391);
            this.verticalGridControl.TabIndex = 5;
            this.verticalGridControl.KeyDown += new KeyEventHandler(this.verticalGridControl_KeyDown);
            this.verticalGridControl.CellValueChanged += new CellValueChangedEventHandler(this.verticalGridControl_CellValueChanged);
            this.verticalGridControl.RowHeaderWidthChanged += new EventHandler(this.verticalGridControl_RowHeaderWidthChanged);
            this.verticalGridControl.Resize += new EventHandler(this.verticalGridControl_Resize);
            this.verticalGridControl.Enter += new EventHandler(this.verticalGridControl_Enter);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClear.Location = new Point(102, 400);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(75, 23);
            this.btnClear.TabIndex = 4;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSearch.Location = new Point(182, 400);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 3;
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // SearchGridControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.verticalGridControl);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnSearch);
            this.Name = "SearchGridControl";
            this.Size = new Size(263, 426);
            this.Enter += new EventHandler(this.SearchGridControl_Enter);
            ((ISupportInitialize)this.verticalGridControl).EndInit();
            this.ResumeLayout(false);
        }
    }
}
