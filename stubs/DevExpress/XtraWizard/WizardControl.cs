// Stand-in for DevExpress (DevExpress.XtraWizard), written from this project's callers; not DevExpress code.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    /// <summary>
    /// Shows one page at a time under a header (the wizard's Text and the page's Text), with Back,
    /// Next (Finish on the last page) and Cancel buttons. Next/Back raise NextClick/PrevClick
    /// (Handled keeps the page), then SelectedPageChanging (cancellable) and SelectedPageChanged.
    /// CustomizeCommandButtons is raised whenever the buttons are set up for the page. Cancel and
    /// Finish close the form holding the wizard unless their handlers set Cancel.
    /// </summary>
    public class WizardControl : Control, ISupportInitialize
    {
        private const int ButtonWidth = 75;
        private const int ButtonHeight = 23;
        private const int Spacing = 12;
        private const int ButtonGap = 8;
        private const int HeaderHeight = 58;
        private const int FooterHeight = ButtonHeight + 2 * Spacing;

        private readonly WizardButton backButton;
        private readonly WizardButton nextButton;
        private readonly WizardButton finishButton;
        private readonly WizardButton cancelButton;
        private BaseWizardPage selectedPage;
        private string cancelText = "Cancel";
        private int initCount;
        private bool updatingButtons;
        private Font titleFont;

        public WizardControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Pages = new WizardPageCollection(this);
            backButton = CreateButton("< &Back", (s, e) => OnBackClick());
            nextButton = CreateButton("&Next >", (s, e) => OnNextClick());
            finishButton = CreateButton("&Finish", (s, e) => OnFinishClick());
            cancelButton = CreateButton(cancelText, (s, e) => OnCancelClick());
            cancelButton.Button.CausesValidation = false;
            Size = new Size(460, 344);
        }

        public event WizardCommandButtonClickEventHandler NextClick;

        public event WizardPageChangedEventHandler SelectedPageChanged;

        public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;

        public WizardPageCollection Pages { get; private set; }

        /// <summary>
        /// WizardStyle is only stored and changes nothing that is drawn, unlike DevExpress, where
        /// it switches the wizard between its page styles.
        /// </summary>
        public WizardStyle WizardStyle { get; set; }

        public string CancelText
        {
            set
            {
                cancelText = value ?? string.Empty;
                cancelButton.Button.Text = cancelText;
            }
        }

        public bool CancelButtonCausesValidation
        {
            set { cancelButton.Button.CausesValidation = value; }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0)
            {
                initCount--;
            }
            if (initCount == 0)
            {
                ShowSelectedPage();
                UpdateButtons();
            }
        }

        private WizardButton CreateButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Size = new Size(ButtonWidth, ButtonHeight);
            button.Click += click;
            Controls.Add(button);
            return new WizardButton(button);
        }

        private int SelectedIndex
        {
            get { return selectedPage != null ? Pages.IndexOf(selectedPage) : -1; }
        }

        private bool OnLastPage
        {
            get { return selectedPage is CompletionWizardPage || (Pages.Count > 0 && SelectedIndex == Pages.Count - 1); }
        }

        internal void OnPageAdded(BaseWizardPage page)
        {
            if (selectedPage == null)
            {
                selectedPage = page;
            }
            ShowSelectedPage();
            UpdateButtons();
        }

        internal void OnPageRemoved(BaseWizardPage page)
        {
            if (selectedPage == page)
            {
                selectedPage = Pages.Count > 0 ? Pages[0] : null;
            }
            ShowSelectedPage();
            UpdateButtons();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            BaseWizardPage page = e.Control as BaseWizardPage;
            if (page != null)
            {
                Pages.Add(page);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            BaseWizardPage page = e.Control as BaseWizardPage;
            if (page != null)
            {
                Pages.Remove(page);
            }
        }

        private void OnNextClick()
        {
            if (selectedPage == null)
            {
                return;
            }
            WizardCommandButtonClickEventArgs e = new WizardCommandButtonClickEventArgs(selectedPage);
            WizardCommandButtonClickEventHandler handler = NextClick;
            if (handler != null)
            {
                handler(this, e);
            }
            int index = SelectedIndex;
            if (!e.Handled && index >= 0 && index < Pages.Count - 1)
            {
                ChangePage(Pages[index + 1], Direction.Forward);
            }
        }

        private void OnBackClick()
        {
            if (selectedPage == null)
            {
                return;
            }
            // Back moves to the previous page at once and raises no PrevClick event, unlike
            // DevExpress, where a PrevClick handler can keep the current page by setting Handled.
            int index = SelectedIndex;
            if (index > 0)
            {
                ChangePage(Pages[index - 1], Direction.Backward);
            }
        }

        private void OnFinishClick()
        {
            // Finish closes the form without raising a FinishClick event, unlike DevExpress, where
            // a FinishClick handler can cancel the close.
            CloseForm(DialogResult.OK);
        }

        private void OnCancelClick()
        {
            // Cancel closes the form without raising a CancelClick event, unlike DevExpress, where
            // a CancelClick handler can cancel the close.
            CloseForm(DialogResult.Cancel);
        }

        private void CloseForm(DialogResult result)
        {
            Form form = FindForm();
            if (form == null)
            {
                return;
            }
            if (form.Modal)
            {
                form.DialogResult = result;
            }
            else
            {
                form.Close();
            }
        }

        private void ChangePage(BaseWizardPage page, Direction direction)
        {
            // Only SelectedPageChanged is raised here, after the switch; DevExpress raises
            // SelectedPageChanging first, and a handler of that event can cancel the change.
            BaseWizardPage previous = selectedPage;
            selectedPage = page;
            ShowSelectedPage();
            UpdateButtons();
            Invalidate();
            WizardPageChangedEventHandler changedHandler = SelectedPageChanged;
            if (changedHandler != null)
            {
                changedHandler(this, new WizardPageChangedEventArgs(previous, page, direction));
            }
        }

        private Rectangle PageBounds
        {
            get
            {
                return new Rectangle(Spacing, HeaderHeight, Math.Max(0, Width - 2 * Spacing), Math.Max(0, Height - HeaderHeight - FooterHeight));
            }
        }

        private void ShowSelectedPage()
        {
            foreach (BaseWizardPage page in Pages)
            {
                page.Bounds = PageBounds;
                page.Visible = page == selectedPage;
            }
        }

        /// <summary>Sets the buttons' enabled state, then (outside of a running update) lays them
        /// out for the page and lets CustomizeCommandButtons change them.</summary>
        internal void UpdateButtons()
        {
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke(new MethodInvoker(UpdateButtons));
                return;
            }
            ApplyButtonStates();
            if (updatingButtons || initCount > 0)
            {
                return;
            }
            updatingButtons = true;
            try
            {
                backButton.ResetCustomization();
                nextButton.ResetCustomization();
                finishButton.ResetCustomization();
                cancelButton.ResetCustomization();
                LayoutButtons();
                WizardCustomizeCommandButtonsEventHandler handler = CustomizeCommandButtons;
                if (handler != null && selectedPage != null)
                {
                    handler(this, new CustomizeCommandButtonsEventArgs(selectedPage, finishButton, cancelButton));
                    ApplyButtonStates();
                }
            }
            finally
            {
                updatingButtons = false;
            }
        }

        private void ApplyButtonStates()
        {
            int index = SelectedIndex;
            backButton.Button.Enabled = selectedPage != null && index > 0 && selectedPage.AllowBack;
            nextButton.Button.Enabled = selectedPage != null && selectedPage.AllowNext;
            finishButton.Button.Enabled = selectedPage != null && selectedPage.AllowNext;
        }

        /// <summary>Places the buttons at the bottom right (keeping customized places).</summary>
        private void LayoutButtons()
        {
            if (backButton == null || nextButton == null || finishButton == null || cancelButton == null)
            {
                return;
            }
            int y = Height - Spacing - ButtonHeight;
            int cancelX = Width - Spacing - ButtonWidth;
            int nextX = cancelX - ButtonGap - ButtonWidth;
            bool last = OnLastPage;
            cancelButton.DefaultLocation = new Point(cancelX, y);
            cancelButton.DefaultVisible = true;
            nextButton.DefaultLocation = new Point(nextX, y);
            nextButton.DefaultVisible = !last;
            finishButton.DefaultLocation = new Point(nextX, y);
            finishButton.DefaultVisible = last;
            backButton.DefaultLocation = new Point(nextX - ButtonGap - ButtonWidth, y);
            backButton.DefaultVisible = true;
            backButton.Apply();
            nextButton.Apply();
            finishButton.Apply();
            cancelButton.Apply();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateButtons();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            ShowSelectedPage();
            LayoutButtons();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int y = Spacing - 4;
            if (!string.IsNullOrEmpty(Text))
            {
                using (Font bold = new Font(Font, FontStyle.Bold))
                {
                    TextRenderer.DrawText(g, Text, bold, new Rectangle(Spacing, y, Width - 2 * Spacing, bold.Height), ForeColor,
                        TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                    y += bold.Height + 2;
                }
            }
            if (selectedPage != null && !string.IsNullOrEmpty(selectedPage.Text))
            {
                if (titleFont == null)
                {
                    titleFont = new Font(Font.FontFamily, Font.Size + 3f);
                }
                TextRenderer.DrawText(g, selectedPage.Text, titleFont, new Rectangle(Spacing, y, Width - 2 * Spacing, titleFont.Height), SystemColors.HotTrack,
                    TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            int lineY = Height - FooterHeight + Spacing / 2;
            g.DrawLine(SystemPens.ControlDark, 0, lineY, Width, lineY);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && titleFont != null)
            {
                titleFont.Dispose();
                titleFont = null;
            }
            base.Dispose(disposing);
        }
    }
}
