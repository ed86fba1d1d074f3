using System;
using System.Linq;
using System.Windows.Forms;

namespace Zenvedex.Tests
{
    /// <summary>Shows controls on the virtual screen and answers the message boxes they raise.</summary>
    public static class Screen
    {
        /// <summary>Shows the control filling a new form and lets the form load.</summary>
        public static Form Show(Control control, int width = 900, int height = 600)
        {
            Form form = new Form { Width = width, Height = height };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Pump();
            return form;
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Runs the action; each modal window it opens, in turn, is handed to the next handler, which
        /// must close it. An exception in a handler closes the window and is thrown after the action.
        /// </summary>
        public static void WithModal(Action action, params Action<Form>[] handlers)
        {
            WithWindows(true, action, handlers);
        }

        /// <summary>As WithModal, for the windows the action shows, modal or not.</summary>
        public static void WithWindows(bool modalOnly, Action action, params Action<Form>[] handlers)
        {
            System.Collections.Generic.List<Form> seen = Application.OpenForms.Cast<Form>().ToList();
            int next = 0;
            Exception failure = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => !seen.Contains(f) && (f.Modal || !modalOnly) && f.Visible);
                if (modal == null || next >= handlers.Length)
                {
                    return;
                }
                seen.Add(modal);
                timer.Stop();
                try
                {
                    Pump();
                    handlers[next++](modal);
                }
                catch (Exception ex)
                {
                    failure = failure ?? ex;
                    modal.Close();
                }
                timer.Start();
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
            {
                throw new Exception("In a modal window: " + failure.Message, failure);
            }
            if (next < handlers.Length)
            {
                throw new Exception(string.Format("Only {0} of {1} modal windows opened.", next, handlers.Length));
            }
        }

        /// <summary>The texts of the window's visible labels and message bars.</summary>
        public static string Texts(Control root)
        {
            return string.Join(" | ", root.Controls.Cast<Control>().SelectMany(c => new[] { c.Visible && !(c is TextBoxBase) ? c.Text : null }.Concat(new[] { Texts(c) })).Where(t => !string.IsNullOrEmpty(t)));
        }

        /// <summary>The tool bar or menu item with this caption, searched through the window's strips.</summary>
        public static ToolStripItem BarItem(Control root, string caption)
        {
            foreach (ToolStrip strip in All<ToolStrip>(root))
            {
                ToolStripItem item = Find(strip.Items, caption);
                if (item != null)
                {
                    return item;
                }
            }
            throw new InvalidOperationException("No bar item " + caption);
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string caption)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Text == caption)
                {
                    return item;
                }
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                ToolStripItem inner = dropDown == null ? null : Find(dropDown.DropDownItems, caption);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        public static System.Collections.Generic.IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T inner in All<T>(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>The table that shows a grid's rows (the filter row above it aside).</summary>
        public static DataGridView Rows(Control grid)
        {
            return All<DataGridView>(grid).Single(cells => cells.Name != "autoFilterRow");
        }

        /// <summary>Clicks a row of a grid, as a user selects it.</summary>
        public static void ClickRow(DevExpress.XtraGrid.Views.Base.BaseView view, int row)
        {
            DataGridView cells = Rows(view.GridControl);
            cells.CurrentCell = cells[cells.Columns.Cast<DataGridViewColumn>().First(column => column.Visible).Index, row];
            Pump();
        }

        /// <summary>The error text an error icon shows beside the control.</summary>
        public static string ErrorShown(DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider errors, Control control)
        {
            return ((ErrorProvider)errors.GetType().GetField("provider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(errors)).GetError(control);
        }

        /// <summary>The control of this name under root.</summary>
        public static T Named<T>(Control root, string name) where T : Control
        {
            return All<T>(root).First(c => c.Name == name);
        }

        /// <summary>
        /// Runs the action, answering each message box it opens in turn with the given results, and
        /// returns the texts of the boxes that were answered.
        /// </summary>
        public static string[] Answering(Action action, params DialogResult[] answers)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
            int next = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => !before.Contains(f) && f.Modal && f.GetType().Name.Contains("MessageBox"));
                if (box != null && next < answers.Length)
                {
                    // Mono's message box draws its text itself, so its fields are read too.
                    string fields = string.Join(" ", box.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)));
                    texts.Add(string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))) + " " + box.Text + " " + fields);
                    box.DialogResult = answers[next++];
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts.ToArray();
        }
    }
}
