/*
 * Holds process-wide client settings in static members: the user configuration, message and
 * filter-row colors, a message length and a theme name. It also has a parser that turns
 * comma-separated RGB text into a Color.
 */
using System;
using System.Linq;
using Zenvedex.nTier.Framework.Client.Configuration;
using System.Drawing;

namespace Zenvedex.nTier.Framework.Client.Common
{
    public class GlobalSettingsBase
    {
        #region Properties

        public static UserConfigurationBase UserConfiguration
        {
            get; set;
        }

        #endregion Properties

        #region public static methods

        /// <summary>
        /// Reads up to three comma-separated parts as red, green and blue. "10,20,30" gives
        /// (10,20,30), and "255,0" leaves blue at 0.
        /// </summary>
        public static Color GetColorFromRGB(string rgbColor)
        {
            // Null or empty text, and text without a comma such as "255", give Color.Empty.
            if (!string.IsNullOrEmpty(rgbColor) && rgbColor.Contains(','))
            {
                string[] rgb = rgbColor.Split(',');
                int[] color = new int[3];
                int length = Math.Min(color.Length, rgb.Length);
                for (int i = 0; i < length; i++)
                {
                    // A part that fails to parse stays 0, and values outside 0 to 255 make
                    // FromArgb throw.
                    int.TryParse(rgb[i], out color[i]);
                }
                return Color.FromArgb(color[0], color[1], color[2]);
            }
            return Color.Empty;
        }

        #endregion
        public static Color ErrorMessageColor;
        public static Color InformationMessageColor;
        public static Color SuccessMessageColor;
        public static Color WarningMessageColor;
        public static Color FilterRowColor;
        public static int MessageLength;
        public static string AppTheme;
    }
}
