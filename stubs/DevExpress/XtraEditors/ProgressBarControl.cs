// Stand-in for DevExpress (DevExpress.XtraEditors), written from this project's callers; not DevExpress code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A progress bar: EditValue is the position (an int kept within Properties.Minimum..Maximum);
    /// the filled part of the bar shows Position relative to the range.
    /// </summary>
    public class ProgressBarControl : BaseEdit
    {
        public ProgressBarControl()
        {
            fEditValue = 0;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemProgressBar Properties
        {
            get { return base.Properties as RepositoryItemProgressBar; }
        }

        public override string EditorTypeName
        {
            get { return "ProgressBarControl"; }
        }

        /// <summary>The position, kept within Properties.Minimum..Properties.Maximum.</summary>
        [DefaultValue(0)]
        public int Position
        {
            get { return Clamp(ToInt(EditValue)); }
            set { EditValue = Clamp(value); }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set { base.EditValue = Clamp(ToInt(value)); }
        }

        protected override Size DefaultSize
        {
            get { return new Size(150, 18); }
        }

        /// <summary>Moves the position on by Properties.Step.</summary>
        public void PerformStep()
        {
            Position = Position + Properties.Step;
        }

        protected override void UpdateDisplayText()
        {
            Invalidate();
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bounds = ClientRectangle;
            if (bounds.Width < 3 || bounds.Height < 3)
            {
                return;
            }
            RepositoryItemProgressBar item = Properties;
            int range = item.Maximum - item.Minimum;
            int done = range <= 0 ? 0 : (int)((long)(Position - item.Minimum) * (bounds.Width - 2) / range);
            e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
            if (done > 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, new Rectangle(1, 1, done, bounds.Height - 2));
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1));
        }

        private int Clamp(int value)
        {
            RepositoryItemProgressBar item = Properties;
            if (item == null)
            {
                return value;
            }
            return Math.Max(item.Minimum, Math.Min(item.Maximum, value));
        }

        private static int ToInt(object value)
        {
            if (value == null || value is DBNull)
            {
                return 0;
            }
            try
            {
                return Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return 0;
            }
            catch (InvalidCastException)
            {
                return 0;
            }
        }
    }
}
