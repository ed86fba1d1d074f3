// Stand-in for DevExpress (DevExpress.XtraWizard), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    /// <summary>A page of a WizardControl; its Text is the page title.</summary>
    public class BaseWizardPage : Control
    {
        private bool allowNext = true;
        private bool allowBack = true;

        public BaseWizardPage()
        {
            SetStyle(ControlStyles.ContainerControl, true);
        }

        /// <summary>Whether the Next (or Finish) button is enabled on this page.</summary>
        public bool AllowNext
        {
            get { return allowNext; }
            set
            {
                if (allowNext != value)
                {
                    allowNext = value;
                    UpdateOwnerButtons();
                }
            }
        }

        /// <summary>Whether the Back button is enabled on this page.</summary>
        public bool AllowBack
        {
            get { return allowBack; }
            set
            {
                if (allowBack != value)
                {
                    allowBack = value;
                    UpdateOwnerButtons();
                }
            }
        }

        private void UpdateOwnerButtons()
        {
            WizardControl owner = Parent as WizardControl;
            if (owner != null)
            {
                owner.UpdateButtons();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }
    }

    public class WizardPage : BaseWizardPage
    {
        /// <summary>
        /// The body is empty, so this page shows only its Text as a title, unlike DevExpress, where
        /// a WizardPage also shows a description text in its header.
        /// </summary>
        public WizardPage()
        {
        }
    }

    /// <summary>The last page: the wizard shows Finish instead of Next on it.</summary>
    public class CompletionWizardPage : BaseWizardPage
    {
        /// <summary>
        /// The body is empty, so this page draws no finish or proceed text of its own, unlike the
        /// DevExpress completion page.
        /// </summary>
        public CompletionWizardPage()
        {
        }
    }

    /// <summary>The pages of a WizardControl, in order.</summary>
    public class WizardPageCollection : IEnumerable
    {
        private readonly List<BaseWizardPage> pages = new List<BaseWizardPage>();
        private readonly WizardControl owner;

        internal WizardPageCollection(WizardControl owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return pages.Count; }
        }

        public BaseWizardPage this[int index]
        {
            get { return pages[index]; }
        }

        public int IndexOf(BaseWizardPage page)
        {
            return pages.IndexOf(page);
        }

        public void Add(BaseWizardPage page)
        {
            if (page == null || pages.Contains(page))
            {
                return;
            }
            pages.Add(page);
            if (page.Parent != owner)
            {
                owner.Controls.Add(page);
            }
            owner.OnPageAdded(page);
        }

        public void AddRange(BaseWizardPage[] items)
        {
            if (items == null)
            {
                return;
            }
            foreach (BaseWizardPage page in items)
            {
                Add(page);
            }
        }

        public void Remove(BaseWizardPage page)
        {
            if (pages.Remove(page))
            {
                if (page.Parent == owner)
                {
                    owner.Controls.Remove(page);
                }
                owner.OnPageRemoved(page);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return pages.ToArray().GetEnumerator();
        }
    }
}
