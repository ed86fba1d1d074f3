/*
 * Shows one file at a time on tab pages whose headers are hidden. Page 1 holds a read-only viewer,
 * page 2 an Office editing control, page 3 an "unsupported" message and page 4 a "no document"
 * message. DisplayDocument records the file's path and id, hides every page and asks
 * getDisplayVendor, by extension, which page to show, then opens the file there. When focus leaves
 * the Office control, its Validating handler saves an edited document back to that recorded path
 * and lets OnSaveFileEvent decide whether to cancel. CloseCurrentDocument shows page 4 and
 * replaces both ActiveX controls with fresh instances.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraDataLayout;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using DevExpress.XtraVerticalGrid.Rows;
using Zenvedex.nTier.Framework.Client.UI;
using System.Security.Cryptography;
using System.IO;
using DevExpress.XtraBars.Docking;

namespace Zenvedex.nTier.Framework.Client.Controls 
{
    /// <summary>
    /// This control provide the utilities to display and save documents (word, excel,  pdf and some viewable image 
    /// format like jpeg, gif, etc.)
    /// </summary>
    public partial class DocumentViewer : UserControl
    {
        string prevFilePath = "";
        /// <summary>
        /// currentFilePath and currentFileID are written by DisplayDocument and read by the
        /// Validating handler, which saves to this path and passes both values to OnSaveFileEvent.
        /// </summary>
        string currentFilePath = ""; 

        int prevFileID; 
        int currentFileID; 
        /// <summary>
        /// Delegate for the Save Event and Object that help to link the save event and an appropriate subcribed event
        /// </summary>
        public SaveFileEventHandler OnSaveFileEvent;

        /// <summary>
        /// The returned bool becomes e.Cancel in the Validating handler. Returning true keeps focus
        /// in the Office control and leaves the document open; returning false lets the handler
        /// close it.
        /// </summary>
        public delegate bool SaveFileEventHandler(int fileID, string filePath);
 
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentViewer()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Handle the load event of this control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentViewer_Load(object sender, EventArgs e)
        {
            // With the header hidden the user cannot switch pages, so the page shown is always the
            // one code selects. Load hides pages 1 to 3 and selects none.
            this.xtraTabControl1.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            this.xtraTabControl1.SelectedTabPage = null;
            this.xtraTabPage1.PageVisible = false;
            this.xtraTabPage2.PageVisible = false;
            this.axFramerControl2.Titlebar = false;
            this.axFramerControl2.Menubar = false;
            this.axFramerControl2.Visible = false;
            this.xtraTabPage3.PageVisible = false;
        }

        /// <summary>
        /// Choose an appropriate viewer for a display or edit type ex: .doc, .xls,.ppt fils are designed to edit
        /// while .pdf, .jpg, etc files are used for display only
        /// </summary>
        /// <param name="ext"></param>
        /// <returns></returns>
        private ViewerVendor getDisplayVendor(string ext)
        {
            // DisplayDocument hands the extension in lower case, so ".DOC" matches here too. Any
            // other non-empty extension goes to the read-only viewer, and a file with no
            // extension maps to None.
            if (ext.Equals(".doc") || ext.Equals(".docx") || ext.Equals(".xls") || ext.Equals(".xlsx")
                || ext.Equals(".ppt") || ext.Equals(".pptx"))
            {
                // Office formats go to the framer control on page 2, where they can be edited.
                return ViewerVendor.axFramerControl;
            }
            else if (!string.IsNullOrEmpty(ext))
            {
                return ViewerVendor.axATViewerX;
            }
            else if (ext == "")
            {
                // A name with no dot, such as "report", yields "" here, which DisplayDocument
                // shows as the "No document was selected" page.
                return ViewerVendor.None;
            }
            else
            {
                // Only a null extension reaches this branch. DisplayDocument's default case shows
                // the unsupported-format page for it.
                return ViewerVendor.Unsupported;
            }
        }

        /// <summary>
        /// Close the currenly opened document
        /// </summary>
        public void CloseCurrentDocument()
        {
            // Page 4 carries the "No document was selected" label.
            xtraTabPage1.PageVisible = false;
            xtraTabPage2.PageVisible = false;
            xtraTabPage3.PageVisible = false;
            xtraTabPage4.PageVisible = true;
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage4;
            // Both ActiveX controls are disposed, then a full collection runs and waits for
            // finalizers, all before the replacement instances below are created.
            this.axATViewerX2.Dispose();
            this.axATViewerX2 = null;
            this.axFramerControl2.Dispose();
            this.axFramerControl2 = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            
            // The new viewer takes the old field and page 1 slot with the designer's docking and
            // size, so the next DisplayDocument opens files in this instance.
            this.axATViewerX2 = new AxATViewerXControl.AxATViewerX();
            this.xtraTabPage1.Controls.Add(this.axATViewerX2);
            this.axATViewerX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axATViewerX2.Name = "axATViewerX2";
            this.axATViewerX2.Size = new System.Drawing.Size(572, 303);
            this.axATViewerX2.TabIndex = 0;


            this.axFramerControl2 = new AxOfficeCtrl.AxFramerControl();
            this.xtraTabPage2.Controls.Add(this.axFramerControl2);
            this.axFramerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axFramerControl2.Enabled = true;
            this.axFramerControl2.Location = new System.Drawing.Point(0, 0);
            this.axFramerControl2.Name = "axFramerControl2";
            this.axFramerControl2.Size = new System.Drawing.Size(572, 303);
            this.axFramerControl2.TabIndex = 0;
            // Handlers must be subscribed again on the new instance. Validating matters most,
            // since it is the step that saves edits when focus leaves the control.
            this.axFramerControl2.LostFocus += new System.EventHandler(this.axFramerControl2_LostFocus);
            this.axFramerControl2.BeforeDocumentClosed += new AxOfficeCtrl._DFramerCtlEvents_BeforeDocumentClosedEventHandler(this.axFramerControl2_BeforeDocumentClosed);
            this.axFramerControl2.GotFocus += new System.EventHandler(this.axFramerControl2_GotFocus);
            this.axFramerControl2.Leave += new System.EventHandler(this.axFramerControl2_Leave);
            this.axFramerControl2.OnDocumentClosed += new EventHandler(this.axFramerControl2_OnDocumentClosed);
            this.axFramerControl2.OnSaveCompleted += new AxOfficeCtrl._DFramerCtlEvents_OnSaveCompletedEventHandler(this.axFramerControl2_OnSaveCompleted);
            this.axFramerControl2.Validated += new System.EventHandler(this.axFramerControl2_Validated);
            this.axFramerControl2.Validating += new System.ComponentModel.CancelEventHandler(this.axFramerControl2_Validating);
        }
        #region document viewer event handlers
        /// <summary>
        /// Runs when focus leaves the Office control, and only acts if a document is loaded. If the
        /// document is unchanged, or no one has subscribed to OnSaveFileEvent, it closes the
        /// document without saving.
        /// </summary>
        void axFramerControl2_Validating(object sender, CancelEventArgs e)
        {
            if (axFramerControl2.DocumentName != null)
            {
                if (axFramerControl2.IsDirty && OnSaveFileEvent != null )
                {
                    // Saving to disk comes before the subscriber call, so the subscriber sees the
                    // edited file at currentFilePath.
                    axFramerControl2.Save((object)currentFilePath, (object)true, (object)null, (object)null);
                    e.Cancel = this.OnSaveFileEvent(currentFileID,currentFilePath);
                }

                // If the subscriber returned true, the document stays open and focus stays in the
                // control.
                if (!e.Cancel)
                {
                    axFramerControl2.Close();
                }

            }
        }

        void axFramerControl2_Validated(object sender, EventArgs e)
        {

            
        }

        void axFramerControl2_OnSaveCompleted(object sender, AxOfficeCtrl._DFramerCtlEvents_OnSaveCompletedEvent e)
        {
                          
        }

        void axFramerControl2_OnDocumentClosed(object sender, EventArgs e)
        {

        }

        void axFramerControl2_Leave(object sender, EventArgs e)
        {

        }

        void axFramerControl2_GotFocus(object sender, EventArgs e)
        {
       
        }

        void axFramerControl2_BeforeDocumentClosed(object sender, AxOfficeCtrl._DFramerCtlEvents_BeforeDocumentClosedEvent e)
        {
        }

        void axFramerControl2_LostFocus(object sender, EventArgs e)
        {
  
          
        }
        #endregion
        /// <summary>
        /// Handle the display Document function
        /// </summary>
        /// <param name="filename"></param>
        public void DisplayDocument(string filename, int fileID)
        {
            // These values must be set before opening, because the Validating handler later saves
            // to this path under this id.
            currentFilePath = filename;
            currentFileID = fileID;
            // Every page is hidden first, so only the page chosen below ends up visible.
            this.xtraTabControl1.SelectedTabPage = null;
            this.xtraTabPage1.PageVisible = false;
            this.xtraTabPage2.PageVisible = false;
            this.xtraTabPage3.PageVisible = false;
            this.xtraTabPage4.PageVisible = false;
            // GetExtension keeps the dot. For example, "Scan.PDF" gives ".pdf", which maps to the
            // read-only viewer on page 1.
            string ext = System.IO.Path.GetExtension(filename).ToLowerInvariant();

            switch (getDisplayVendor(ext))
            {
                case ViewerVendor.axATViewerX :
                    this.xtraTabPage1.PageVisible = true;
                    this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
                    this.axATViewerX2.CtlVisible = true;
                    this.axATViewerX2.Visible = true;
                    
                    // If Open throws, the method returns with page 1 already selected and visible,
                    // and shows no message.
                    try
                    {
                        this.axATViewerX2.LicenseKey = "YOUR_ATVIEWERX_LICENSE_KEY";
                        this.axATViewerX2.Open(filename);
                        // Disabling the viewer after the file opens makes it display-only.
                        this.axATViewerX2.Enabled = false;
                    }
                    catch
                    {
                        return;
                    }
                    break;
                case ViewerVendor.axFramerControl:
                    this.xtraTabPage2.PageVisible = true;
                    this.xtraTabControl1.SelectedTabPage = this.xtraTabPage2;
                    this.axFramerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.axFramerControl2.Titlebar = false;
                    this.axFramerControl2.Menubar = false;
                    this.axFramerControl2.Visible = true;
                    try
                    {
                        // A failure here likewise returns with page 2 selected and shows no
                        // message.
                        this.axFramerControl2.Open((object)filename, (object)true, (object)null, (object)null, (object)null);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    break ;
                // An empty extension shows the "No document was selected" label.
                case ViewerVendor.None :
                    this.xtraTabControl1.SelectedTabPage = this.xtraTabPage4;
                    this.xtraTabPage4.PageVisible = true;
                    break;
                default:
                    // Any other result shows the "Document Extension not supported" label on page
                    // 3.
                    this.xtraTabControl1.SelectedTabPage = this.xtraTabPage3;
                    this.xtraTabPage3.PageVisible = true;
                    break;
            }//EO SWITCH (getDisplayVendor(ext))
        }//EO DisplayDocument [public function]
    }
}
