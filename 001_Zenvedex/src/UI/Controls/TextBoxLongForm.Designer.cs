namespace Zenvedex.UI.Controls
{
    partial class TextBoxLongForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textboxEdit = new System.Windows.Forms.TextBox();
            this.timerFadeInOut = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.textboxEdit);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(536, 36);
            this.panel1.TabIndex = 3;
            // 
            // textboxEdit
            // 
            this.textboxEdit.Location = new System.Drawing.Point(8, 8);
            this.textboxEdit.Name = "textboxEdit";
            this.textboxEdit.Size = new System.Drawing.Size(520, 20);
            this.textboxEdit.TabIndex = 3;
            this.textboxEdit.Text = "";
            this.textboxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textboxEdit_KeyDown);
            this.textboxEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textboxEdit_KeyPress);
            this.textboxEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textboxEdit_KeyUp);
            // 
            // timerFadeInOut
            // 
            this.timerFadeInOut.Enabled = true;
            this.timerFadeInOut.Tick += new System.EventHandler(this.timerFadeInOut_Tick);
            // 
            // TextBoxLongForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(536, 36);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ZenvedexEditBoxLongForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ZenvedexEditBoxLong";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.TextBoxLongForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textboxEdit;
        private System.Windows.Forms.Timer timerFadeInOut;


    }
}
