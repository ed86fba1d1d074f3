/*
 * Stores and restores each form's window layout in per-user configurations, wrapping
 * ConfigurationFactory calls for the XMLUSER type and for named custom configurations. The
 * constructor creates the main user configuration once. LoadFormLayout reads a form's FormPosition
 * value from the custom configuration named after the form, and UnloadFormData writes it back
 * through SaveFormLayout before unloading that configuration. Saving also records the form's name
 * and file path in the main user configuration through FormConfiguration, then flushes both
 * configurations.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Shared.Configuration;
using System.Drawing;

namespace Zenvedex.nTier.Framework.Client.Configuration
{
    public abstract class UserConfigurationBase
    {
        private IConfiguration xmlConfiguration;

        /// <summary>
        /// Readonly XML Configuration  
        /// </summary>
        public IConfiguration XMLUserConfiguration
        {
            get { return xmlConfiguration; }
        }

        public UserConfigurationBase(string appName)
        {

            xmlConfiguration = ConfigurationFactory.CreateConfiguration(ConfigurationConstants.ConfigType.XMLUSER, appName);
        }

        public void RefreshConfiguration()
        {
            ConfigurationFactory.RefreshConfiguration(ConfigurationConstants.ConfigType.XMLUSER);
        }

        public void FlushConfiguration()
        {
            ConfigurationFactory.FlushConfiguration(ConfigurationConstants.ConfigType.XMLUSER);
        }

        public IConfiguration CreateUserCustomConfiguration(string Name)
        {
            return ConfigurationFactory.CreateUserCustomConfiguration(Name);
        }

        public void RefreshUserCustomConfiguration(string Name)
        {
            ConfigurationFactory.RefreshUserCustomConfiguration(Name);
        }


        public void FlushUserCustomConfiguration(string Name)
        {
            ConfigurationFactory.FlushUserCustomConfiguration(Name);
        }

        public void UnloadUserCustomConfiguration(string Name)
        {
            ConfigurationFactory.UnloadUserCustomConfiguration(Name);
        }

        public string GetUserFullPath(string fileName)
        {
            return ConfigurationFactory.GetFullPath(ConfigurationConstants.ConfigType.XMLUSER, fileName);
        }

        public void LoadFormLayout(Form form, string formName)
        {
            if (!string.IsNullOrEmpty(formName))
            {
                // Spaces are stripped so the name matches the one SaveFormLayout uses; for
                // example, "Order Entry" becomes "OrderEntry".
                formName = formName.Replace(" ", "");
                IConfiguration userConfig = this.CreateUserCustomConfiguration(formName);
                string positionString = userConfig.GetString(string.Empty, "FormPosition");
                if (!string.IsNullOrEmpty(positionString))
                {
                    // "max" is the marker SaveFormLayout writes for a maximized form and no bounds
                    // are stored with it, so the form is only maximized.
                    if (positionString.Equals("max"))
                    {
                        form.WindowState = FormWindowState.Maximized;
                        return;
                    }
                    string[] positions = positionString.Split(';');
                    // Expects X;Y;Width;Height: "10;20;800;600" gives Location (10,20) and Size
                    // 800x600, and any other part count leaves the form's bounds unchanged.
                    if (positions.Length == 4)
                    {
                        form.Location = new Point(int.Parse(positions[0]), int.Parse(positions[1]));
                        form.Size = new Size(int.Parse(positions[2]), int.Parse(positions[3]));
                    }
                }

            }
        }

        protected void SaveFormLayout(Form form, string formName)
        {
            if (!string.IsNullOrEmpty(formName))
            {
                formName = formName.Replace(" ", "");
                IConfiguration userConfig = CreateUserCustomConfiguration(formName);
                // A maximized form stores only "max", so its normal bounds are not kept.
                if (form.WindowState == FormWindowState.Maximized)
                    userConfig.SetString("FormPosition", "max");
                else
                    userConfig.SetString("FormPosition", string.Format("{0};{1};{2};{3}", form.Location.X, form.Location.Y, form.Size.Width, form.Size.Height));
                // The path is resolved from the space-stripped name under the XMLUSER type.
                UpdateFormSettings(formName, ConfigurationFactory.GetFullPath(ConfigurationConstants.ConfigType.XMLUSER, formName));
            }
        }

        public void UnloadFormData(Form form, string formName)
        {
            // Saving comes first because it reopens and flushes the form's custom configuration,
            // which the next call then unloads.
            SaveFormLayout(form, formName);
            UnloadUserCustomConfiguration(formName);
        }

        private void UpdateFormSettings(string formName, string fullPath)
        {
            // A one-item list is built because SetFormConfiguration takes a list, and the form's
            // custom configuration is flushed before the main one.
            IList<FormSetting> formSettings = new List<FormSetting>();
            formSettings.Add(new FormSetting() { Name = formName, FullPath = fullPath });
            FormConfiguration.Instance.SetFormConfiguration(this.XMLUserConfiguration, formSettings);
            FlushUserCustomConfiguration(formName);
            FlushConfiguration();
        }
    }
}
