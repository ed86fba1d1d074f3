/*
 * Saves and restores a WinForms window's position for each application and user, under the
 * FormPositions key of an IConfigWrapper obtained from ConfigWrapperFactory. The stored text is
 * either "max" or "x;y;width;height": SaveFormPosition writes it and LoadFormPosition reads it
 * back. UIConfigWrapperFactory keeps one lazily created instance, and that instance returns a new
 * wrapper on every call.
 */
namespace Zenvedex.Config
{
    using System;
    using System.Windows.Forms;
    using System.Data.SqlClient;
    using System.Drawing;

    using Zenvedex.Data;

    public class UIConfigWrapper : IUIConfigWrapper
    {
        private IConfigWrapper config;

        public UIConfigWrapper()
        {
            config = ConfigWrapperFactory.CreateConfigWrapper();
        }
		
		public void LoadFormPosition(System.Windows.Forms.Form form, string sAppName, string username)
		{
            string sPosition = config.GetUserSetting(sAppName, username, @"FormPositions");
				
			// A null or empty stored value leaves the form's state, location and size unchanged.
			if (!String.IsNullOrEmpty(sPosition)) 
			{
                if (sPosition.Equals("max"))
                {
					form.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    string[] sPositions = sPosition.Split (';');

                    // For example, "100;50;800;600" sets Location to (100, 50) and Size to
                    // 800×600. Values with any other number of parts are ignored, and a part that
                    // is not an integer makes Int32.Parse throw FormatException.
                    if (sPositions.Length == 4)
                    {
						form.Location = new Point (Int32.Parse (sPositions[0]), Int32.Parse (sPositions[1]));
						form.Size = new Size (Int32.Parse (sPositions[2]), Int32.Parse (sPositions[3]));
                    }
                }
			}


		}
		
		public void SaveFormPosition(Form form, string sAppName, string username)
		{
			if (form.WindowState == FormWindowState.Maximized)
			{
				config.SetUserSetting(sAppName, username, @"FormPositions", @"max");
			}
			else
			{
				// Numbers are formatted with the current culture; for ordinary integers this gives
				// plain digits that LoadFormPosition can parse back.
				// A minimized form reports placeholder bounds, so its normal bounds are stored instead.
				Rectangle bounds = form.WindowState == FormWindowState.Minimized ? form.RestoreBounds : form.Bounds;
				string sPosition = String.Format ("{0};{1};{2};{3}", bounds.X, bounds.Y, bounds.Width, bounds.Height);

				config.SetUserSetting(sAppName, username, @"FormPositions", sPosition);
			}
		}

    }

    public class UIConfigWrapperFactory
    {
        private static UIConfigWrapperFactory factory = null;

        private UIConfigWrapperFactory()
        {
        }
        public static UIConfigWrapperFactory Instance
        {
            get
            {
                // The instance is created on first access and reused after that.
                if (factory == null)
                {
                    factory = new UIConfigWrapperFactory();
                }

                return factory;
            }
        }

        public IUIConfigWrapper CreateUIConfigWrapper()
        {
            // Each call returns a new UIConfigWrapper, and each of those gets its own
            // IConfigWrapper from ConfigWrapperFactory.
            return new UIConfigWrapper();
        }

    }
}
