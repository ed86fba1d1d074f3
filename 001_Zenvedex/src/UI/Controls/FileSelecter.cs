/*
 * Provides a path picker made of a text box and a "..." browse button that opens either a file
 * dialog or a folder dialog. The text box holds one path, or several joined by the separator.
 * SetSelectedFiles and GetSelectedFiles convert between that string and a list. SelectFolders and
 * MultiSelect restrict each other, so folder mode never allows more than one entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Zenvedex.UI.Controls
{
    public class FileSelecter : UserControl
    {
        /// <summary>
        /// Filter string copied into the file dialog on every browse, so a change takes effect the
        /// next time the dialog opens.
        /// </summary>
        string fileFilter;
        OpenFileDialog fileDialog;
        FolderBrowserDialog folderDialog;
        /// <summary>
        /// Defaults to ";". It is used both to join the dialog's results and to split the text, so
        /// changing it after text is set changes how GetSelectedFiles splits.
        /// </summary>
        string filenameSeperator;
        bool selectFolders;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txt;
        private System.Windows.Forms.Button btn_Browse;
        private System.Windows.Forms.ToolTip toolTip1;

        public FileSelecter()
        {
            InitializeComponent();
            fileFilter = "";
            fileDialog = new OpenFileDialog();
            folderDialog = new FolderBrowserDialog();
            filenameSeperator = ";";
            selectFolders = false;
        }

        /// <summary>
        /// The value is stored unchanged; splitting here only checks that folder mode gets at most
        /// one entry.
        /// </summary>
        public void SetSelectedFiles(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                txt.Text = "";
                return;
            }

            // Empty parts are dropped, so "C:\a;" counts as one entry; more than one throws in
            // folder mode.
            var files = value.Split(new string[] { FilenameSeperator }, StringSplitOptions.RemoveEmptyEntries);
            if (files.Length > 1 && SelectFolders)
            {
                throw new InvalidOperationException("You cannot select multiple directories at a time");
            }

            txt.Text = value;
        }

        public string FileFilter
        {
            get { return fileFilter; }
            set { fileFilter = value; }
        }

        public string FilenameSeperator
        {
            get { return filenameSeperator; }
            set { filenameSeperator = value; }
        }

        /// <summary>
        /// Splits the current text and drops empty parts. For example, "a.txt;b.txt;" gives
        /// ["a.txt", "b.txt"], and empty text gives an empty list.
        /// </summary>
        public List<String> GetSelectedFiles()
        {
            List<string> ret = new List<string>();
            string[] selectedFiles = txt.Text.Split(new string[] { filenameSeperator }, StringSplitOptions.RemoveEmptyEntries);
            ret.AddRange(selectedFiles);
            return ret;
        }

        public bool MultiSelect
        {
            // In folder mode this reports false whatever the file dialog's own setting is.
            get
            {
                if (selectFolders)
                {
                    return false;
                }
                return fileDialog.Multiselect;
            }
            set
            {
                // Only turning multi-select on in folder mode throws; turning it off is always
                // allowed.
                if (value && selectFolders)
                {
                    throw new InvalidOperationException("You cannot multi select folders");
                }
                fileDialog.Multiselect = value;
            }
        }

        public bool SelectFolders
        {
            get { return selectFolders; }
            set
            {
                // The field is set before MultiSelect is cleared. Since false is passed, the
                // setter's folder-mode check does not throw.
                selectFolders = value;
                if (value)
                {
                    MultiSelect = false;
                }
            }
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            if (selectFolders)
            {
                // The folder dialog starts at the current text only when that text names an
                // existing directory.
                if (Directory.Exists(txt.Text))
                {
                    folderDialog.SelectedPath = txt.Text;
                }
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    txt.Text = folderDialog.SelectedPath;
                }
            }
            else
            {
                fileDialog.Filter = fileFilter;
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The text is replaced only when the user confirms, so cancelling keeps the
                    // previous selection.
                    txt.Text = "";
                    var sb = new System.Text.StringBuilder();
                    for (int i = 0; i < fileDialog.FileNames.Length; i++)
                    {
                        string s = fileDialog.FileNames[i];
                        // The separator goes only between names. For example, files a and b with
                        // ";" give "a;b", with no trailing separator.
                        if (i + 1 < fileDialog.FileNames.Length)
                        {
                            sb.Append(s + filenameSeperator);
                        }
                        else
                        {
                            sb.Append(s);
                        }
                    }
                    txt.Text = sb.ToString();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txt = new System.Windows.Forms.TextBox();
            this.btn_Browse = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txt
            // 
            this.txt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                              System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txt.Location = new System.Drawing.Point(0, 0);
            this.txt.Name = "txt";
            this.txt.Size = new System.Drawing.Size(242, 20);
            this.txt.TabIndex = 0;
            // 
            // btn_Browse
            // 
            this.btn_Browse.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btn_Browse.Location = new System.Drawing.Point(244, 0);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Size = new System.Drawing.Size(26, 20);
            this.btn_Browse.TabIndex = 1;
            this.btn_Browse.Text = "...";
            this.toolTip1.SetToolTip(this.btn_Browse, "Browse for a file");
            this.btn_Browse.UseVisualStyleBackColor = true;
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // FileSelecter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_Browse);
            this.Controls.Add(this.txt);
            this.Name = "smarFileSelecter";
            this.Size = new System.Drawing.Size(269, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
