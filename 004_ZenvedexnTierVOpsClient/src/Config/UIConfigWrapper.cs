using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zenvedex.nTier.VOps.Client.Config
{    
    /// <summary>
    /// Stores form positions per application and user under the "FormPositions" setting.
    /// </summary>
    public class UIConfigWrapper : IUIConfigWrapper
    {        
        IConfigWrapper config;

        public UIConfigWrapper()
        {
            this.config = ConfigWrapperFactory.CreateConfigWrapper();
        }

        #region IUIConfigWrapper Members

        /// <summary>
        /// Load the form position. Expects user to be logged in.
        /// </summary>
        /// <param name="form"></param>
        /// <param name="sAppName"></param>
        public void LoadFormPosition(Form form, string sAppName, string username)
        {
            // load the form default position:
            string sPosition = config.GetUserSetting(
                sAppName, username,
                "FormPositions");

            // A missing or empty setting leaves the form where it is.
            if (!string.IsNullOrEmpty(sPosition))
            {
                if (sPosition.Equals("max"))
                {
                    form.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    // Format is "x;y;width;height", e.g. "10;20;800;600" places the form at 10,20
                    // sized 800x600; any other count of parts is ignored, and a non-numeric part
                    // makes int.Parse throw.
                    string[] xywh = sPosition.Split(';');
                    if (xywh.Length == 4)
                    {
                        form.Location = new System.Drawing.Point(int.Parse(xywh[0]), int.Parse(xywh[1]));
                        form.Size = new Size(
                            int.Parse(xywh[2]), int.Parse(xywh[3]));
                    }
                }
            }
        }


        /// <summary>
        /// save the form position. expects user to be loggd in. 
        /// </summary>
        /// <param name="form"></param>
        /// <param name="sAppName"></param>
        public void SaveFormPosition(Form form, string sAppName, string username)
        {
            // A maximized form is stored as "max" instead of its bounds, so its normal size is not
            // kept.
            if (form.WindowState == FormWindowState.Maximized)
            {
                config.SetUserSetting(sAppName, username, "FormPositions", "max");
            }
            else
            {
                // A minimized form reports placeholder bounds, so its normal bounds are stored instead.
                Rectangle bounds = form.WindowState == FormWindowState.Minimized
                    ? form.RestoreBounds
                    : new Rectangle(form.Location, form.Size);
                config.SetUserSetting(sAppName, username,
                    "FormPositions",
                    string.Format("{0};{1};{2};{3}",
                        bounds.X,
                        bounds.Y,
                        bounds.Width,
                        bounds.Height));
            }

        }
        #endregion  // IUIConfigWrapper.
    
    }
}
