/*
 * Shows a single progress bar in a fixed tool window and implements IProgressable so work on any
 * thread can report progress. Each public method re-invokes itself on the UI thread when
 * InvokeRequired, then changes the bar. The bar's total grows only through AddSteps, so callers
 * add steps before stepping, and Finish fills the bar and hides the form rather than closing it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Zenvedex.UI.Dialogs
{
	public class ProgressForm : XtraForm, Zenvedex.Runtime.IProgressable
	{
		private IContainer components;
		private DevExpress.XtraEditors.ProgressBarControl progressBarControl;

		public ProgressForm()
		{
			this.InitializeComponent();
			// Starting at zero means the total is exactly the sum of AddSteps calls, e.g.
			// AddSteps(3) then AddSteps(2) gives 5.
			this.progressBarControl.Properties.Maximum = 0;
		}

		private bool closeBoxUsed;

		protected override void WndProc(ref Message m)
		{
			// The title bar's close box and Alt+F4 send WM_SYSCOMMAND SC_CLOSE before the close.
			if (m.Msg == 0x112 && (m.WParam.ToInt32() & 0xFFF0) == 0xF060)
				closeBoxUsed = true;
			base.WndProc(ref m);
		}

		private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e) 
		{
			// Refuses only a user close that followed a close-box request; the flag is reset after
			// every attempt so a later close is judged afresh.
			e.Cancel = closeBoxUsed && e.CloseReason == CloseReason.UserClosing;
			closeBoxUsed = false;
		}

		#region IProgressable Members

		public void Step()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.Step));
			}
			else
			{
				this.progressBarControl.PerformStep();
				// Refresh repaints at once, so progress shows even while the UI thread stays busy
				// with the work.
				this.progressBarControl.Refresh();
			}
		}

		public void Finish()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.Finish));
			}
			else
			{
				this.progressBarControl.Position = this.progressBarControl.Properties.Maximum;
				this.Visible = false;
			}
		}

		public void AddSteps(int steps)
		{
			if (this.InvokeRequired)
			{
                // The int is boxed into an argument array because Invoke takes its parameters as
                // objects.
                this.Invoke(new AddStepsDelegate(this.AddSteps), new object[] {steps});
			}
			else
			{
				this.progressBarControl.Properties.Maximum += steps;
			}
		}

		#endregion

		#region Boilerplates

		private delegate void AddStepsDelegate(int steps);

		protected override void Dispose(bool disposing)
		{
			if(disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
			this.progressBarControl.Properties.BeginInit();
			this.SuspendLayout();
			this.progressBarControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.progressBarControl.Location = new System.Drawing.Point(0, 0);
			this.progressBarControl.Name = "progressBarControl";
			this.progressBarControl.Size = new System.Drawing.Size(390, 27);
			this.progressBarControl.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(390, 27);
			this.Controls.Add(this.progressBarControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ProgressForm";
			this.Text = "Updating Database...";
			this.FormClosing += new FormClosingEventHandler(this.ProgressForm_FormClosing);
			this.progressBarControl.Properties.EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
