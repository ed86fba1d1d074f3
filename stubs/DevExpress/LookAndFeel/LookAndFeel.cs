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

        public string SkinName
        {
            set
            {
                skinName = value;
            }
        }

        public bool UseWindowsXPTheme
        {
            set
            {
                useWindowsXPTheme = value;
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
        }
    }

    /// <summary>Component holding the application-wide look and feel.</summary>
    public class DefaultLookAndFeel : Component
    {
        private static readonly UserLookAndFeel defaultLookAndFeel = new UserLookAndFeel();

        public DefaultLookAndFeel()
        {
        }

        /// <summary>The application-wide settings (shared by all instances).</summary>
        public UserLookAndFeel LookAndFeel
        {
            get { return defaultLookAndFeel; }
        }
    }
}
