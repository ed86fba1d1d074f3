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
                    texts.Add(string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))) + " " + box.Text);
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
