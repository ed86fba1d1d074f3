// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a ButtonEdit: its buttons and whether text can be typed.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private static readonly object buttonClick = new object();

        protected BorderStyles fButtonsStyle = BorderStyles.Default;
        protected TextEditStyles fTextEditStyle = TextEditStyles.Standard;

        private readonly EditorButtonCollection buttons = new EditorButtonCollection();

        public RepositoryItemButtonEdit()
        {
            buttons.AddDefaultButton(new EditorButton());
            buttons.Changed += (s, e) => OnPropertiesChanged();
        }

        /// <summary>Raised (with the editor as sender) when a button is clicked.</summary>
        public event ButtonPressedEventHandler ButtonClick
        {
            add { Events.AddHandler(buttonClick, value); }
            remove { Events.RemoveHandler(buttonClick, value); }
        }

        public override string EditorTypeName
        {
            get { return "ButtonEdit"; }
        }

        public EditorButtonCollection Buttons
        {
            get { return buttons; }
        }

        public TextEditStyles TextEditStyle
        {
            get { return fTextEditStyle; }
            set
            {
                fTextEditStyle = value;
                OnPropertiesChanged();
            }
        }

        public BorderStyles ButtonsStyle
        {
            // ButtonsStyle has no setter in this stub, so it keeps BorderStyles.Default unless
            // Assign copies it from another item, while DevExpress lets it be set directly.
            get { return fButtonsStyle; }
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemButtonEdit source = item as RepositoryItemButtonEdit;
                if (source != null)
                {
                    fButtonsStyle = source.fButtonsStyle;
                    fTextEditStyle = source.fTextEditStyle;
                    buttons.Assign(source.buttons);
                    Events.AddHandler(buttonClick, source.Events[buttonClick]);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Raises ButtonClick with the owner editor as sender.</summary>
        protected virtual void RaiseButtonClick(ButtonPressedEventArgs e)
        {
            ButtonPressedEventHandler handler = (ButtonPressedEventHandler)Events[buttonClick];
            if (handler != null)
            {
                handler(OwnerEdit != null ? (object)OwnerEdit : this, e);
            }
        }

        internal void NotifyButtonClick(ButtonPressedEventArgs e)
        {
            RaiseButtonClick(e);
        }
    }
}
