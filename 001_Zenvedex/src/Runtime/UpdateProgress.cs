/*
 * Shows update progress: a caller sets ProgressMax, calls Progress once per step to advance the
 * bar and repaint, and may fill Errors. ShowProgress then closes the form if no errors were
 * recorded, or enlarges it to reveal the error box and switches to localized failure text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Zenvedex.Data;

namespace Zenvedex.Runtime {
    public class UpdateProgress : Form {
        private IContainer components;
        private ProgressBar progressbar;
        private Label labelTopic;
        private Button buttonClose;
        private ImageList imageList1;
        private TextBox textboxErrors;
        private PictureBox pictureBox1;
        private Label label1;

        public UpdateProgress() {
            InitializeComponent();
            progressbar.Minimum = 0;
            // Maximum starts at 0, so ProgressMax must be set before Progress is called, or
            // Value+1 exceeds Maximum and the bar throws.
            progressbar.Maximum = 0;
            progressbar.Value = 0;
            // Height 85 hides the error area, which ShowProgress reveals by growing the form to
            // 228.
            this.Height = 85;
        }

        public string Topic {
            get { return labelTopic.Text; }
            set { labelTopic.Text = value; }
        }
        public int ProgressMax {
            get { return progressbar.Maximum; }
            set { progressbar.Maximum = value; }
        }
        public string Errors {
            get { return textboxErrors.Text; }
            set { textboxErrors.Text = value; }
        }

        public void Progress(string newtopic) {
            Topic = newtopic;
            progressbar.Value = progressbar.Value + 1;
            // Refresh repaints at once, so each step shows even while the caller keeps the UI
            // thread busy.
            this.Refresh();
        }

        public void ShowProgress() {
            if (!String.IsNullOrEmpty(textboxErrors.Text)) {
                this.Height = 228;
                progressbar.Value = 0;
                progressbar.Enabled = false;
                Topic = TextProviderFactory.Provider.GetMessage(TextMessage.ProgressTopic);
                this.Text = TextProviderFactory.Provider.GetMessage(TextMessage.UpdateFailed);
                buttonClose.Focus();
            }
            else {
                Close();
            }
        }

        private void buttonClose_Click(object sender, EventArgs e) {
            Close();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateProgress));
            progressbar = new ProgressBar();
            labelTopic = new Label();
            buttonClose = new Button();
            imageList1 = new ImageList(components);
            textboxErrors = new TextBox();
            pictureBox1 = new PictureBox();
            label1 = new Label();
            ((ISupportInitialize)pictureBox1).BeginInit();
            this.SuspendLayout();
            // progressbar
            progressbar.Location = new Point(11, 26);
            progressbar.Name = "progressbar";
            progressbar.Size = new Size(440, 23);
            progressbar.TabIndex = 0;
            // labelTopic
            labelTopic.AutoSize = true;
            labelTopic.Location = new Point(9, 6);
            labelTopic.Name = "labelTopic";
            labelTopic.Size = new Size(34, 13);
            labelTopic.TabIndex = 2;
            labelTopic.Text = "Topic";
            // buttonClose
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(376, 168);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 5;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            // imageList1
            imageList1.ColorDepth = ColorDepth.Depth8Bit;
            imageList1.ImageSize = new Size(16, 16);
            imageList1.TransparentColor = Color.Transparent;
            // textboxErrors
            textboxErrors.Location = new Point(11, 81);
            textboxErrors.Multiline = true;
            textboxErrors.Name = "textboxErrors";
            textboxErrors.ReadOnly = true;
            textboxErrors.ScrollBars = ScrollBars.Vertical;
            textboxErrors.Size = new Size(440, 79);
            textboxErrors.TabIndex = 4;
            // pictureBox1
            pictureBox1.BackColor = SystemColors.Control;
            pictureBox1.BackgroundImageLayout = ImageLayout.Center;
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(12, 62);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(16, 16);
            pictureBox1.TabIndex = 6;
            pictureBox1.TabStop = false;
            // label1
            label1.AutoSize = true;
            label1.ImageAlign = ContentAlignment.MiddleLeft;
            label1.Location = new Point(34, 65);
            label1.Name = "label1";
            label1.Size = new Size(80, 13);
            label1.TabIndex = 3;
            label1.Text = "Error Messages";
            // UpdateProgress
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(464, 196);
            this.ControlBox = false;
            this.Controls.Add(pictureBox1);
            this.Controls.Add(buttonClose);
            this.Controls.Add(textboxErrors);
            this.Controls.Add(label1);
            this.Controls.Add(labelTopic);
            this.Controls.Add(progressbar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "UpdateProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Update Progress - Please wait";
            this.TopMost = true;
            ((ISupportInitialize)pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
