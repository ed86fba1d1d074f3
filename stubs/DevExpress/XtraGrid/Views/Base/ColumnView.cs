// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Base), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A view made of columns over the rows of the GridControl's DataSource: it holds the rows in display
    /// order (row handle = position, mapped to the data source index), the focused row, the columns and
    /// the sort levels. GridView shows it.
    /// </summary>
    public class ColumnView : BaseView
    {
        private readonly List<int> rows = new List<int>();
        private readonly Dictionary<GridColumn, Dictionary<object, object>> unboundValues = new Dictionary<GridColumn, Dictionary<object, object>>();
        private IList list;
        private PropertyDescriptorCollection properties;
        private IBindingList boundList;
        private int focusedRowHandle = -1;
        private object focusedRowObject;
        private GridColumn focusedColumn;
        private int updateCount;
        private bool dataPending;
        private bool layoutPending;
        private XmlDocument pendingLayout;
        private OptionsLayoutBase pendingLayoutOptions;

        public ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
            ActiveFilter = new ViewFilter();
            ActiveFilterEnabled = true;
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public event CellValueChangedEventHandler CellValueChanged;

        public event RowObjectEventHandler RowUpdated;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event CancelEventHandler ShowingEditor;

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public GridColumnCollection Columns { get; private set; }

        /// <summary>The visible columns in display order.</summary>
        public GridColumnReadOnlyCollection VisibleColumns
        {
            get { return new GridColumnReadOnlyCollection(VisibleOrder); }
        }

        public GridColumnSortInfoCollection SortInfo { get; private set; }

        public ViewFilter ActiveFilter { get; private set; }

        public bool ActiveFilterEnabled { get; set; }

        /// <summary>The list the rows come from (a DataTable source gives its DataView).</summary>
        public object DataSource
        {
            get { return list; }
        }

        /// <summary>Number of data rows.</summary>
        public int DataRowCount
        {
            get { return rows.Count; }
        }

        /// <summary>Number of rows shown.</summary>
        public int RowCount
        {
            // Always equal to DataRowCount in this stub, which builds no group rows; in DevExpress
            // RowCount also counts group rows.
            get { return rows.Count; }
        }

        /// <summary>Handle of the focused row; -1 when there is none, GridControl.NewItemRowHandle on the new-item row.</summary>
        public int FocusedRowHandle
        {
            // Read-only in this stub; in DevExpress FocusedRowHandle also has a setter that moves
            // the focus. Here the focus only changes through SetFocusedRowCore and the refresh in
            // ApplyChanges.
            get { return focusedRowHandle; }
        }

        public GridColumn FocusedColumn
        {
            // Read-only in this stub, unlike DevExpress, where FocusedColumn can also be assigned;
            // here only SetFocusedColumnCore changes the stored column.
            get
            {
                if (focusedColumn != null && VisibleOrder.Contains(focusedColumn))
                {
                    return focusedColumn;
                }
                return VisibleOrder.Count > 0 ? VisibleOrder[0] : null;
            }
        }

        public virtual int SelectedRowsCount
        {
            get { return GetSelectedRows().Length; }
        }

        internal List<GridColumn> VisibleOrder { get; } = new List<GridColumn>();

        internal IList List
        {
            get { return list; }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount == 0 || --updateCount > 0)
            {
                return;
            }
            if (dataPending || layoutPending)
            {
                bool data = dataPending;
                bool layout = layoutPending;
                dataPending = false;
                layoutPending = false;
                ApplyChanges(data, layout);
            }
        }

        /// <summary>Creates one visible column per public property (field) of the rows, replacing the existing columns.</summary>
        public void PopulateColumns()
        {
            BeginUpdate();
            try
            {
                Columns.Clear();
                if (properties != null)
                {
                    foreach (PropertyDescriptor property in properties)
                    {
                        if (!property.IsBrowsable || (typeof(IList).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(byte[])))
                        {
                            continue;
                        }
                        GridColumn column = Columns.AddVisible(property.Name);
                        if (!string.IsNullOrEmpty(property.DisplayName) && property.DisplayName != property.Name)
                        {
                            column.Caption = property.DisplayName;
                        }
                    }
                }
                layoutPending = true;
                if (pendingLayout != null && Columns.Count > 0)
                {
                    XmlDocument layout = pendingLayout;
                    pendingLayout = null;
                    ApplyLayout(layout, pendingLayoutOptions);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Reads the rows of the data source again (sorting them) and redraws.</summary>
        public void RefreshData()
        {
            ApplyChanges(true, false);
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < rows.Count;
        }

        public virtual bool IsNewItemRow(int rowHandle)
        {
            return rowHandle == GridControl.NewItemRowHandle;
        }

        /// <summary>The data object of the row (a DataRowView for DataView sources); null for an invalid handle.</summary>
        public object GetRow(int rowHandle)
        {
            if (IsValidRowHandle(rowHandle))
            {
                int index = rows[rowHandle];
                return list != null && index < list.Count ? list[index] : null;
            }
            if (rowHandle == GridControl.NewItemRowHandle)
            {
                return NewRowObject;
            }
            return null;
        }

        /// <summary>Index of the row in the data source; -1 for an invalid handle.</summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            return IsValidRowHandle(rowHandle) ? rows[rowHandle] : -1;
        }

        /// <summary>Row handle of a data source index; GridControl.InvalidRowHandle when the row is not shown.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            int handle = rows.IndexOf(dataSourceIndex);
            return handle >= 0 ? handle : GridControl.InvalidRowHandle;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            object row = GetRow(rowHandle);
            return row == null || column == null ? null : GetValue(row, column.FieldName, column);
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = GetRow(rowHandle);
            if (row == null || column == null)
            {
                return;
            }
            SetValue(row, column.FieldName, column, value);
            UpdateRow(rowHandle);
            RaiseCellValueChanged(new CellValueChangedEventArgs(rowHandle, column, GetValue(row, column.FieldName, column)));
        }

        /// <summary>The text shown for the cell: the value formatted with the column's DisplayFormat, then CustomColumnDisplayText.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null)
            {
                return string.Empty;
            }
            object value = GetRowCellValue(rowHandle, column);
            return GetDisplayText(rowHandle, column, value);
        }

        public string GetFocusedDisplayText()
        {
            return GetRowCellDisplayText(focusedRowHandle, FocusedColumn);
        }

        /// <summary>Removes the row from the data source (IList.RemoveAt) and refreshes.</summary>
        public void DeleteRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle) || list == null || list.IsReadOnly || list.IsFixedSize)
            {
                return;
            }
            int index = rows[rowHandle];
            object row = list[index];
            SuppressListChanged++;
            try
            {
                list.RemoveAt(index);
            }
            finally
            {
                SuppressListChanged--;
            }
            foreach (Dictionary<object, object> values in unboundValues.Values)
            {
                values.Remove(row);
            }
            RefreshData();
        }

        public virtual int[] GetSelectedRows()
        {
            // In this stub the selection is just the focused row, or empty when no valid row is
            // focused, even where DevExpress with multiple selection enabled would return every
            // selected row.
            return IsValidRowHandle(focusedRowHandle) ? new[] { focusedRowHandle } : new int[0];
        }

        /// <summary>
        /// Does nothing in this stub; in DevExpress it removes the row from the selection.
        /// </summary>
        public virtual void UnselectRow(int rowHandle)
        {
        }

        /// <summary>
        /// Does nothing in this stub; in DevExpress it selects all rows when multiple selection is
        /// enabled.
        /// </summary>
        public virtual void SelectAll()
        {
        }

        /// <summary>
        /// Does nothing in this stub; in DevExpress it clears the selection.
        /// </summary>
        public virtual void ClearSelection()
        {
        }

        public void ClearColumnsFilter()
        {
            ActiveFilter.Clear();
        }

        /// <summary>
        /// The options argument is ignored here, unlike DevExpress, which uses it to choose what is
        /// saved. The XML is this stub's own GridLayout format, with one Column element per column
        /// (name, field, visible index, width, sort order and index), not the DevExpress layout
        /// format.
        /// </summary>
        public override void SaveLayoutToStream(Stream stream, OptionsLayoutBase options)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("GridLayout");
            root.SetAttribute("View", Name ?? string.Empty);
            doc.AppendChild(root);
            foreach (GridColumn column in Columns)
            {
                XmlElement element = doc.CreateElement("Column");
                element.SetAttribute("Name", column.Name);
                element.SetAttribute("FieldName", column.FieldName);
                element.SetAttribute("VisibleIndex", column.VisibleIndex.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("Width", column.Width.ToString(CultureInfo.InvariantCulture));
                GridColumnSortInfo sort = SortInfo[column];
                if (sort != null)
                {
                    element.SetAttribute("SortOrder", sort.SortOrder.ToString());
                    element.SetAttribute("SortIndex", IndexOfSort(sort).ToString(CultureInfo.InvariantCulture));
                }
                root.AppendChild(element);
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                doc.Save(writer);
            }
        }

        /// <summary>Applies a layout written by SaveLayoutToStream; unreadable content leaves the layout unchanged.</summary>
        public override void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options)
        {
            if (stream == null)
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.CloseInput = false;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    doc.Load(reader);
                }
            }
            catch (XmlException)
            {
                return;
            }
            if (Columns.Count == 0)
            {
                // Columns come with the data; the layout is applied once they are created.
                pendingLayout = doc;
                pendingLayoutOptions = options;
                return;
            }
            ApplyLayout(doc, options);
        }

        internal override void OnDataSourceChanged()
        {
            if (boundList != null)
            {
                boundList.ListChanged -= OnListChanged;
                boundList = null;
            }
            list = null;
            properties = null;
            GridControl control = GridControl;
            object source = control != null ? control.DataSource : null;
            if (source != null)
            {
                list = DataSourceHelper.GetList(source, control.DataMember);
                properties = DataSourceHelper.GetItemProperties(list, source);
                boundList = list as IBindingList;
                if (boundList != null)
                {
                    boundList.ListChanged += OnListChanged;
                }
            }
            BeginUpdate();
            try
            {
                if (Columns.Count == 0 && properties != null && AutoPopulateColumns)
                {
                    PopulateColumns();
                }
                dataPending = true;
                layoutPending = true;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>True when columns are created from the data when the view has none.</summary>
        internal virtual bool AutoPopulateColumns
        {
            get { return true; }
        }

        /// <summary>The object of the row being added (new-item row), if any.</summary>
        internal virtual object NewRowObject
        {
            get { return null; }
        }

        internal int SuppressListChanged { get; set; }

        internal void OnColumnLayoutChanged()
        {
            ApplyChanges(false, true);
        }

        internal void OnSortChanged()
        {
            // Columns too, for the sort marks in the headers.
            ApplyChanges(true, true);
        }

        internal virtual void OnColumnWidthChanged(GridColumn column)
        {
        }

        /// <summary>Whether the data object passes the view's filter (GridView: its auto-filter row).</summary>
        internal virtual bool IsRowShown(object row)
        {
            return true;
        }

        /// <summary>Redraws after the rows (data) and/or the columns (layout) changed.</summary>
        internal virtual void UpdateView(bool dataChanged, bool layoutChanged)
        {
        }

        /// <summary>Redraws the cells of one row.</summary>
        internal virtual void UpdateRow(int rowHandle)
        {
        }

        internal void SetFocusedColumnCore(GridColumn column)
        {
            focusedColumn = column;
        }

        /// <summary>Sets the focused row without moving the visible focus; raises FocusedRowChanged when it changed.</summary>
        internal bool SetFocusedRowCore(int rowHandle)
        {
            SetFocusedRowSilently(rowHandle);
            return RaiseFocusChangeIfNeeded();
        }

        /// <summary>Adds a data object at the end of the rows (a row added through the new-item row).</summary>
        internal int AppendRow(object row)
        {
            if (list == null)
            {
                return GridControl.InvalidRowHandle;
            }
            int index = -1;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(list[i], row))
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                return GridControl.InvalidRowHandle;
            }
            rows.Add(index);
            return rows.Count - 1;
        }

        internal object GetValue(object row, string fieldName, GridColumn column)
        {
            PropertyDescriptor property = FindProperty(row, fieldName);
            if (property != null)
            {
                try
                {
                    return property.GetValue(row);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            Dictionary<object, object> values;
            object value;
            if (column != null && unboundValues.TryGetValue(column, out values) && values.TryGetValue(row, out value))
            {
                return value;
            }
            return null;
        }

        internal void SetValue(object row, string fieldName, GridColumn column, object value)
        {
            PropertyDescriptor property = FindProperty(row, fieldName);
            if (property != null)
            {
                if (property.IsReadOnly)
                {
                    return;
                }
                SuppressListChanged++;
                try
                {
                    property.SetValue(row, ConvertValue(value, property.PropertyType));
                }
                finally
                {
                    SuppressListChanged--;
                }
                return;
            }
            if (column == null)
            {
                return;
            }
            Dictionary<object, object> values;
            if (!unboundValues.TryGetValue(column, out values))
            {
                values = new Dictionary<object, object>(ReferenceComparer.Instance);
                unboundValues[column] = values;
            }
            values[row] = value;
        }

        /// <summary>Type of the values of a column (the property type, or the unbound type).</summary>
        internal Type GetColumnType(GridColumn column)
        {
            PropertyDescriptor property = properties != null && !string.IsNullOrEmpty(column.FieldName) ? properties.Find(column.FieldName, true) : null;
            if (property != null)
            {
                return property.PropertyType;
            }
            switch (column.UnboundType)
            {
                case UnboundColumnType.Boolean:
                    return typeof(bool);
                case UnboundColumnType.Integer:
                    return typeof(int);
                case UnboundColumnType.Decimal:
                    return typeof(decimal);
                case UnboundColumnType.DateTime:
                    return typeof(DateTime);
                case UnboundColumnType.String:
                    return typeof(string);
                default:
                    return typeof(object);
            }
        }

        internal bool IsColumnReadOnly(GridColumn column)
        {
            if (!column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly)
            {
                return true;
            }
            PropertyDescriptor property = properties != null && !string.IsNullOrEmpty(column.FieldName) ? properties.Find(column.FieldName, true) : null;
            return property != null && property.IsReadOnly;
        }

        internal string GetDisplayText(int rowHandle, GridColumn column, object value)
        {
            string text = FormatValue(column.DisplayFormat, value);
            CustomColumnDisplayTextEventHandler handler = CustomColumnDisplayText;
            if (handler != null)
            {
                CustomColumnDisplayTextEventArgs e = new CustomColumnDisplayTextEventArgs(rowHandle, column, value, text);
                handler(this, e);
                text = e.DisplayText ?? string.Empty;
            }
            return text;
        }

        internal static string FormatValue(FormatInfo format, object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            IFormatProvider provider = format != null && format.Format != null ? format.Format : CultureInfo.CurrentCulture;
            if (format != null && format.FormatType != FormatType.None && !string.IsNullOrEmpty(format.FormatString))
            {
                try
                {
                    if (format.FormatString.Contains("{"))
                    {
                        return string.Format(provider, format.FormatString, value);
                    }
                    if (formattable != null)
                    {
                        return formattable.ToString(format.FormatString, provider);
                    }
                }
                catch (FormatException)
                {
                }
            }
            return formattable != null ? formattable.ToString(null, provider) : value.ToString();
        }

        /// <summary>Converts an entered value (often text) to the type of a field.</summary>
        internal static object ConvertValue(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            bool nullable = !type.IsValueType || target != type;
            string text = value as string;
            if (value == null || value is DBNull || (text != null && text.Length == 0 && target != typeof(string)))
            {
                if (nullable)
                {
                    return value is DBNull && !type.IsValueType ? value : null;
                }
                return Activator.CreateInstance(type);
            }
            if (type.IsInstanceOfType(value) || type == typeof(object))
            {
                return value;
            }
            if (text != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(target);
                if (converter != null && converter.CanConvertFrom(typeof(string)))
                {
                    return converter.ConvertFromString(null, CultureInfo.CurrentCulture, text);
                }
            }
            if (target.IsEnum)
            {
                return Enum.ToObject(target, value);
            }
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }

        internal void RaiseCellValueChanged(CellValueChangedEventArgs e)
        {
            CellValueChangedEventHandler handler = CellValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseRowUpdated(RowObjectEventArgs e)
        {
            RowObjectEventHandler handler = RowUpdated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal bool RaiseShowingEditor()
        {
            CancelEventHandler handler = ShowingEditor;
            if (handler == null)
            {
                return true;
            }
            CancelEventArgs e = new CancelEventArgs();
            handler(this, e);
            return !e.Cancel;
        }

        internal BaseContainerValidateEditorEventArgs RaiseValidatingEditor(object value)
        {
            BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(value);
            BaseContainerValidateEditorEventHandler handler = ValidatingEditor;
            if (handler != null)
            {
                handler(this, e);
            }
            return e;
        }

        private void RaiseFocusedRowChanged(FocusedRowChangedEventArgs e)
        {
            FocusedRowChangedEventHandler handler = FocusedRowChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ApplyChanges(bool data, bool layout)
        {
            if (updateCount > 0)
            {
                dataPending |= data;
                layoutPending |= layout;
                return;
            }
            if (data)
            {
                BuildRows();
            }
            int focus = focusedRowHandle;
            if (data)
            {
                // The focused record stays focused when it is still there (after sorting, for example).
                int kept = focusedRowObject != null && list != null ? HandleOfObject(focusedRowObject) : -1;
                if (kept >= 0)
                {
                    focus = kept;
                }
                else if (rows.Count == 0)
                {
                    focus = -1;
                }
                else if (focus < 0 && focus != GridControl.NewItemRowHandle)
                {
                    focus = 0;
                }
                else if (focus >= rows.Count)
                {
                    focus = rows.Count - 1;
                }
                // Set before drawing, so handlers of the redraw see the new focus.
                SetFocusedRowSilently(focus);
            }
            UpdateView(data, layout);
            if (data)
            {
                RaiseFocusChangeIfNeeded();
            }
        }

        // The focus last announced through FocusedRowChanged.
        private int notifiedFocus = -1;
        private object notifiedFocusObject;

        private void SetFocusedRowSilently(int rowHandle)
        {
            focusedRowHandle = rowHandle;
            focusedRowObject = GetRow(rowHandle);
        }

        private bool RaiseFocusChangeIfNeeded()
        {
            if (notifiedFocus == focusedRowHandle && ReferenceEquals(notifiedFocusObject, focusedRowObject))
            {
                return false;
            }
            int previous = notifiedFocus;
            notifiedFocus = focusedRowHandle;
            notifiedFocusObject = focusedRowObject;
            RaiseFocusedRowChanged(new FocusedRowChangedEventArgs(previous, focusedRowHandle));
            return true;
        }

        private int HandleOfObject(object row)
        {
            for (int handle = 0; handle < rows.Count; handle++)
            {
                if (rows[handle] < list.Count && ReferenceEquals(list[rows[handle]], row))
                {
                    return handle;
                }
            }
            return -1;
        }

        private void BuildRows()
        {
            rows.Clear();
            if (list == null)
            {
                return;
            }
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                // Only IsRowShown decides which rows are kept. ActiveFilter and
                // ActiveFilterEnabled are not consulted anywhere in this stub, whereas DevExpress
                // hides the rows that do not match the view's active filter.
                if (IsRowShown(list[i]))
                {
                    rows.Add(i);
                }
            }
            List<GridColumnSortInfo> levels = SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None && Columns.Contains(s.Column)).ToList();
            if (levels.Count == 0 || count < 2)
            {
                return;
            }
            object[] items = new object[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = list[i];
            }
            IOrderedEnumerable<int> ordered = null;
            foreach (GridColumnSortInfo level in levels)
            {
                GridColumn column = level.Column;
                Func<int, object> key = i => GetValue(items[i], column.FieldName, column);
                bool ascending = level.SortOrder == ColumnSortOrder.Ascending;
                if (ordered == null)
                {
                    ordered = ascending ? rows.OrderBy(key, ValueComparer.Instance) : rows.OrderByDescending(key, ValueComparer.Instance);
                }
                else
                {
                    ordered = ascending ? ordered.ThenBy(key, ValueComparer.Instance) : ordered.ThenByDescending(key, ValueComparer.Instance);
                }
            }
            List<int> sorted = ordered.ToList();
            rows.Clear();
            rows.AddRange(sorted);
        }

        private PropertyDescriptor FindProperty(object row, string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName) || row == null)
            {
                return null;
            }
            PropertyDescriptor property = properties != null ? properties.Find(fieldName, true) : null;
            if (property == null || !property.ComponentType.IsInstanceOfType(row) && !(row is ICustomTypeDescriptor))
            {
                property = TypeDescriptor.GetProperties(row).Find(fieldName, true);
            }
            return property;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (SuppressListChanged > 0)
            {
                return;
            }
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                int handle = rows.IndexOf(e.NewIndex);
                if (handle >= 0)
                {
                    UpdateRow(handle);
                }
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                properties = DataSourceHelper.GetItemProperties(list, null);
            }
            RefreshData();
        }

        private int IndexOfSort(GridColumnSortInfo info)
        {
            for (int i = 0; i < SortInfo.Count; i++)
            {
                if (SortInfo[i] == info)
                {
                    return i;
                }
            }
            return -1;
        }

        private void ApplyLayout(XmlDocument doc, OptionsLayoutBase options)
        {
            if (doc.DocumentElement == null)
            {
                return;
            }
            OptionsLayoutGrid gridOptions = options as OptionsLayoutGrid;
            bool addNewColumns = gridOptions == null || gridOptions.Columns.AddNewColumns;
            List<KeyValuePair<int, GridColumn>> shown = new List<KeyValuePair<int, GridColumn>>();
            List<KeyValuePair<int, GridColumnSortInfo>> sorts = new List<KeyValuePair<int, GridColumnSortInfo>>();
            HashSet<GridColumn> inLayout = new HashSet<GridColumn>();
            BeginUpdate();
            try
            {
                foreach (XmlNode node in doc.DocumentElement.SelectNodes("Column"))
                {
                    XmlElement element = (XmlElement)node;
                    string name = element.GetAttribute("Name");
                    GridColumn column = !string.IsNullOrEmpty(name) ? Columns.ColumnByName(name) : null;
                    if (column == null)
                    {
                        column = Columns.ColumnByFieldName(element.GetAttribute("FieldName"));
                    }
                    if (column == null || !inLayout.Add(column))
                    {
                        continue;
                    }
                    int width;
                    if (int.TryParse(element.GetAttribute("Width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out width) && width > 0)
                    {
                        column.Width = width;
                    }
                    int visibleIndex;
                    if (int.TryParse(element.GetAttribute("VisibleIndex"), NumberStyles.Integer, CultureInfo.InvariantCulture, out visibleIndex) && visibleIndex >= 0)
                    {
                        shown.Add(new KeyValuePair<int, GridColumn>(visibleIndex, column));
                    }
                    ColumnSortOrder order;
                    int sortIndex;
                    if (Enum.TryParse(element.GetAttribute("SortOrder"), out order) && order != ColumnSortOrder.None)
                    {
                        int.TryParse(element.GetAttribute("SortIndex"), NumberStyles.Integer, CultureInfo.InvariantCulture, out sortIndex);
                        sorts.Add(new KeyValuePair<int, GridColumnSortInfo>(sortIndex, new GridColumnSortInfo(column, order)));
                    }
                }
                List<GridColumn> kept = VisibleOrder.Where(c => !inLayout.Contains(c)).ToList();
                VisibleOrder.Clear();
                VisibleOrder.AddRange(shown.OrderBy(p => p.Key).Select(p => p.Value));
                if (addNewColumns)
                {
                    VisibleOrder.AddRange(kept);
                }
                SortInfo.ClearAndAddRange(sorts.OrderBy(p => p.Key).Select(p => p.Value).ToArray());
                layoutPending = true;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Orders cell values: empty values first, then by IComparable, then by text.</summary>
        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                bool xEmpty = x == null || x is DBNull;
                bool yEmpty = y == null || y is DBNull;
                if (xEmpty || yEmpty)
                {
                    return xEmpty == yEmpty ? 0 : (xEmpty ? -1 : 1);
                }
                if (x.GetType() == y.GetType() && x is IComparable)
                {
                    return ((IComparable)x).CompareTo(y);
                }
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }

        /// <summary>Compares row objects by reference (DTOs may override Equals).</summary>
        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
