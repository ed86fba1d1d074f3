// Stand-in for the ActiveX interop assembly AxOfficeCtrl (an Office document host), written from this
// project's callers; not that control's code. It hosts no Office application: an opened document is
// shown by its file name, saving writes the opened file to the target, and closing forgets it.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace AxOfficeCtrl
{
    public class _DFramerCtlEvents_BeforeDocumentClosedEvent
    {
    }

    public class _DFramerCtlEvents_OnSaveCompletedEvent
    {
    }

    public delegate void _DFramerCtlEvents_BeforeDocumentClosedEventHandler(object sender, _DFramerCtlEvents_BeforeDocumentClosedEvent e);

    public delegate void _DFramerCtlEvents_OnSaveCompletedEventHandler(object sender, _DFramerCtlEvents_OnSaveCompletedEvent e);

    public class AxFramerControl : Control, ISupportInitialize
    {
        private readonly Label documentLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public AxFramerControl()
        {
            Controls.Add(documentLabel);
        }

        public event _DFramerCtlEvents_BeforeDocumentClosedEventHandler BeforeDocumentClosed;
        public event _DFramerCtlEvents_OnSaveCompletedEventHandler OnSaveCompleted;
        public event EventHandler OnDocumentClosed;

        public AxHost.State OcxState { get; set; }
        public bool Titlebar { get; set; }
        public bool Menubar { get; set; }

        /// <summary>Path of the open document, null when none is open.</summary>
        public string DocumentName { get; private set; }

        /// <summary>Nothing edits the document here, so it is never dirty.</summary>
        public bool IsDirty
        {
            get { return false; }
        }

        public void Open(object document, object readOnly, object progId, object webUsername, object webPassword)
        {
            string path = Convert.ToString(document);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The document could not be opened.", path);
            }
            DocumentName = path;
            documentLabel.Text = Path.GetFileName(path);
        }

        public void Save(object saveAsDocument, object overwriteExisting, object webUsername, object webPassword)
        {
            string target = Convert.ToString(saveAsDocument);
            if (DocumentName != null && !string.Equals(Path.GetFullPath(target), Path.GetFullPath(DocumentName)))
            {
                File.Copy(DocumentName, target, Convert.ToBoolean(overwriteExisting));
            }
            if (OnSaveCompleted != null)
            {
                OnSaveCompleted(this, new _DFramerCtlEvents_OnSaveCompletedEvent());
            }
        }

        public void Close()
        {
            if (DocumentName == null)
            {
                return;
            }
            if (BeforeDocumentClosed != null)
            {
                BeforeDocumentClosed(this, new _DFramerCtlEvents_BeforeDocumentClosedEvent());
            }
            DocumentName = null;
            documentLabel.Text = string.Empty;
            if (OnDocumentClosed != null)
            {
                OnDocumentClosed(this, EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
