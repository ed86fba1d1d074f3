// Stand-in for DevExpress (DevExpress.LookAndFeel), written from this project's callers; not DevExpress code.
using System;
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    /// <summary>Skin settings. Skin names are kept; they do not change how controls are drawn.</summary>
    public class UserLookAndFeel
    {
        private string skinName = "DevExpress Style";
        private bool useWindowsXPTheme;

        public event EventHandler StyleChanged;

        public string SkinName
        {
            get { return skinName; }
            set
            {
                skinName = value;
                OnStyleChanged();
            }
        }

        public bool UseWindowsXPTheme
        {
            get { return useWindowsXPTheme; }
            set
            {
                useWindowsXPTheme = value;
                OnStyleChanged();
            }
        }

        public bool UseDefaultLookAndFeel { get; set; } = true;

        public void Assign(UserLookAndFeel source)
        {
            if (source == null)
            {
                return;
            }
            skinName = source.skinName;
            useWindowsXPTheme = source.useWindowsXPTheme;
            UseDefaultLookAndFeel = source.UseDefaultLookAndFeel;
            OnStyleChanged();
        }

        protected virtual void OnStyleChanged()
        {
            EventHandler handler = StyleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Component holding the application-wide look and feel.</summary>
    public class DefaultLookAndFeel : Component
    {
        private static readonly UserLookAndFeel defaultLookAndFeel = new UserLookAndFeel();

        public DefaultLookAndFeel()
        {
        }

        public DefaultLookAndFeel(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>The application-wide settings (shared by all instances).</summary>
        public UserLookAndFeel LookAndFeel
        {
            get { return defaultLookAndFeel; }
        }
    }
}
