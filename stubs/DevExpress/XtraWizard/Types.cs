// Stand-in for DevExpress (DevExpress.XtraWizard), written from this project's callers; not DevExpress code.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public enum WizardStyle
    {
        WizardAero
    }

    /// <summary>Direction of a page change.</summary>
    public enum Direction
    {
        Forward,
        Backward
    }

    /// <summary>
    /// One of the wizard's command buttons, as handed to CustomizeCommandButtons: Location and
    /// Visible apply to the real button until the buttons are laid out for another page.
    /// </summary>
    public class WizardButton
    {
        private Size? customOffset;
        private bool? customVisible;

        internal WizardButton(Button button)
        {
            Button = button;
        }

        internal Button Button { get; private set; }

        internal Point DefaultLocation { get; set; }

        internal bool DefaultVisible { get; set; }

        public Point Location
        {
            get { return customOffset.HasValue ? DefaultLocation + customOffset.Value : DefaultLocation; }
            set
            {
                // Kept relative to the default place, so it follows when the wizard is resized.
                customOffset = new Size(value.X - DefaultLocation.X, value.Y - DefaultLocation.Y);
                Apply();
            }
        }

        public bool Visible
        {
            get { return customVisible ?? DefaultVisible; }
            set
            {
                customVisible = value;
                Apply();
            }
        }

        internal void ResetCustomization()
        {
            customOffset = null;
            customVisible = null;
        }

        internal void Apply()
        {
            Button.Location = Location;
            Button.Visible = Visible;
        }
    }

    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    /// <summary>Click on Next or Back; Handled = true keeps the current page.</summary>
    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(BaseWizardPage page)
        {
            Page = page;
        }

        public BaseWizardPage Page { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);

    public class CustomizeCommandButtonsEventArgs : EventArgs
    {
        public CustomizeCommandButtonsEventArgs(BaseWizardPage page, WizardButton finishButton, WizardButton cancelButton)
        {
            Page = page;
            FinishButton = finishButton;
            CancelButton = cancelButton;
        }

        public BaseWizardPage Page { get; private set; }

        public WizardButton FinishButton { get; private set; }

        public WizardButton CancelButton { get; private set; }
    }

    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        public BaseWizardPage PrevPage { get; private set; }

        public BaseWizardPage Page { get; private set; }

        public Direction Direction { get; private set; }
    }
}
