using System;
using System.Collections.Generic;
using Zenvedex.nTier.Framework.Shared.Configuration;

namespace Zenvedex.nTier.Framework.Client.Configuration
{
    /// <summary>
    /// Handles setting / retrieving form configuration to / from 
    /// a configuration object - typically a UserConfiguration object.
    /// </summary>
    class FormConfiguration
    {
        private static FormConfiguration instance = null;
        public static class Constants
        {
            public const string FormNodeList = "Forms/Form";
            public const string FormSubNode = "";
            public const string FormNameKey = "Name";
            public const string FormFullPathKey = "FullPath";
        }
        /// <summary>
        /// Configuration Object that stores the system configuration
        /// </summary>
        private IConfiguration XMLUserConfiguration { get; set; }

        /// <summary>
        /// Singleton Pattern
        /// To use the class FormConfiguration, use FormConfiguration.Instance statement 
        /// Exp:
        /// FormConfiguration.Instance
        /// </summary>
        public static FormConfiguration Instance
        {
            get
            {
                // The instance is created on first access. SetFormConfiguration must run before
                // FormSettings is used, or XMLUserConfiguration is still null.
                if (instance == null)//check if instance of current class has been initialised
                {
                    instance = new FormConfiguration();//if not, initialise it
                }
                return instance;//return instance 
            }
        }

        /// <summary>
        /// Set the XMLUserConfiguration and FormSettings
        /// </summary>
        /// <param name="configuration">XML User Configuration</param>
        /// <param name="formSettings">The list of form settings</param>
        public void SetFormConfiguration(IConfiguration configuration, IList<FormSetting> formSettings)
        {
            XMLUserConfiguration = configuration;
            this.FormSettings = formSettings;
        }

        #region public methods
        /// <summary>
        /// Each read builds a new list from the configuration, in stored index order, and an absent
        /// key reads as string.Empty.
        /// </summary>
        private IList<FormSetting> FormSettings
        {
            get
            {
                IList<FormSetting> formSettings = new List<FormSetting>();
                int formCount = XMLUserConfiguration.GetListCount(Constants.FormNodeList);
                for (int i = 0; i < formCount; i++)
                {
                    string name = XMLUserConfiguration.GetStringInList(string.Empty,Constants.FormNodeList, i,Constants.FormSubNode, Constants.FormNameKey);
                    string fullPath = XMLUserConfiguration.GetStringInList(string.Empty, Constants.FormNodeList, i, Constants.FormSubNode, Constants.FormFullPathKey);
                    formSettings.Add(new FormSetting{Name = name, FullPath = fullPath});
                }
                return formSettings;
            }
            set
            {
                // Entries are merged by Name. A stored entry with the same Name is overwritten in
                // place, a new Name is appended, and stored entries missing from value are left
                // untouched.
                for(int i = 0; i< value.Count;i++)
                {
                    FormSetting formSetting = value[i];
                    int indexInList;                    
                    // The count is read again on every pass, so each new name goes one past the
                    // last entry. For example, with 3 stored and two new names, they land at 3 and
                    // then 4.
                    int listCount = XMLUserConfiguration.GetListCount(Constants.FormNodeList);
                    {
                        indexInList = XMLUserConfiguration.GetIndexInList(Constants.FormNodeList,
                            Constants.FormSubNode,Constants.FormNameKey,formSetting.Name);
                        if(indexInList == -1 )
                        {
                            indexInList = listCount;
                        }//if
                    }
                    // Both writes use the same index so Name and FullPath stay paired. If a name
                    // repeats in value, the later setting overwrites the earlier one.
                    XMLUserConfiguration.SetStringInList(Constants.FormNodeList,indexInList,Constants.FormSubNode,Constants.FormNameKey,formSetting.Name);
                    XMLUserConfiguration.SetStringInList(Constants.FormNodeList,indexInList,Constants.FormSubNode,Constants.FormFullPathKey,formSetting.FullPath);
                }
            }
        }
        #endregion
    }
}
