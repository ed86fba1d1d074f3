// Stand-in for DevExpress (DevExpress.XtraGrid.Views.Base), written from this project's callers; not DevExpress code.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a GridControl: what the control shows and the input events of its area.</summary>
    public class BaseView : Component
    {
        private GridControl gridControl;

        public BaseView()
        {
            Name = string.Empty;
        }

        public event KeyEventHandler KeyDown;

        public event KeyEventHandler KeyUp;

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseUp;

        public event EventHandler MouseEnter;

        public event EventHandler DoubleClick;

        public string Name { get; set; }

        /// <summary>The control that shows this view.</summary>
        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value)
                {
                    return;
                }
                gridControl = value;
                if (value != null)
                {
                    value.RegisterView(this);
                }
            }
        }

        public virtual void SaveLayoutToXml(string xmlFile, OptionsLayoutBase options)
        {
            using (FileStream stream = new FileStream(xmlFile, FileMode.Create, FileAccess.Write))
            {
                SaveLayoutToStream(stream, options);
            }
        }

        /// <summary>
        /// Writes nothing in this stub, unlike DevExpress, where a view saves its layout to the
        /// stream; ColumnView overrides it here with a format of its own.
        /// </summary>
        public virtual void SaveLayoutToStream(Stream stream, OptionsLayoutBase options)
        {
        }

        /// <summary>Restores a layout written by SaveLayoutToXml; a missing file leaves the layout unchanged.</summary>
        public virtual void RestoreLayoutFromXml(string xmlFile, OptionsLayoutBase options)
        {
            if (string.IsNullOrEmpty(xmlFile) || !File.Exists(xmlFile))
            {
                return;
            }
            using (FileStream stream = new FileStream(xmlFile, FileMode.Open, FileAccess.Read))
            {
                RestoreLayoutFromStream(stream, options);
            }
        }

        /// <summary>
        /// Reads nothing in this stub, whereas DevExpress restores the saved layout from the
        /// stream; ColumnView overrides it here.
        /// </summary>
        public virtual void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options)
        {
        }

        /// <summary>Called when the view becomes or stops being the GridControl's MainView.</summary>
        internal virtual void OnMainViewChanged(bool isMain)
        {
        }

        /// <summary>Called when the GridControl's DataSource or DataMember changes.</summary>
        internal virtual void OnDataSourceChanged()
        {
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            KeyEventHandler handler = KeyDown;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            KeyEventHandler handler = KeyUp;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            MouseEventHandler handler = MouseDown;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseMouseUp(MouseEventArgs e)
        {
            MouseEventHandler handler = MouseUp;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseMouseEnter(EventArgs e)
        {
            EventHandler handler = MouseEnter;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseDoubleClick(EventArgs e)
        {
            EventHandler handler = DoubleClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
