using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using ConfigFileCorruptException = Zenvedex.Config.ConfigFileCorruptException;
namespace Zenvedex.nTier.VOps.Client.Config
{
  /// <summary>
  /// A class that can be used to store user and system configuration settings
  /// </summary>
  public class ConfigWrapper : IConfigWrapper, Zenvedex.Config.IConfigWrapper
  {
    private static ConfigWrapper instance;
    private string systemConfigFilePath;
    private string userConfigFilePath;

    private ConfigWrapper()
    {
      // CommonApplicationData is shared by all accounts on the machine, while ApplicationData is
      // in the current user's profile.
      systemConfigFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenvedex");
      userConfigFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zenvedex");

      // The folders are created up front so that later file writes always have a target directory.
      if (!Directory.Exists(systemConfigFilePath))
      {
        Directory.CreateDirectory(systemConfigFilePath);
      }

      if (!Directory.Exists(userConfigFilePath))
      {
        Directory.CreateDirectory(userConfigFilePath);
      }
    }

    private string CreateFilename(string appName)
    {
      // For example, appName "Editor" becomes "zenvedex.Editor.config.xml". The same name is used
      // in both the user and the system folder.
      return "zenvedex." + appName + ".config.xml";
    }

    /// <summary>
    /// Singleton pattern
    /// </summary>
    internal static ConfigWrapper Instance
    {
      get
      {
        // Created lazily, so the folders are only touched on first use of Instance.
        if (instance == null)
        {
          instance = new ConfigWrapper();
        }
        return instance;
      }
    }

    /// <summary>
    /// Set a per user setting
    /// </summary>
    /// <param name="sAppName">The name of the application</param>
    /// <param name="username">Name of the user</param>
    /// <param name="valueName">The name of the setting that is to be set</param>
    /// <param name="value">The value for the setting that is to be set</param>
    /// <param name="subCategories">A list of subcagories in the configuration file</param>
    public void SetUserSetting(string sAppName, string username, string valueName, string value, params string[] subCategories)
    {
      if (string.IsNullOrEmpty(sAppName))
      {
        throw new ArgumentNullException("sAppName");
      }

      if (string.IsNullOrEmpty(valueName))
      {
        throw new ArgumentNullException("valueName");
      }

      if (string.IsNullOrEmpty(username))
      {
        // An empty or null user name falls back to the account of the running process.
        username = GetWindowsUserName();
      }

      XmlDocument oDoc = GetUserDocument(sAppName);

      // The user name is used both as a path step here and as the element name below, so each user
      // gets their own element directly under users.
      XmlNode nCurrent = oDoc.SelectSingleNode("//settings/users/" + XmlConvert.EncodeLocalName(username.Trim()));
      if (nCurrent == null)
      {
        nCurrent = oDoc.CreateNode(XmlNodeType.Element, XmlConvert.EncodeLocalName(username.Trim()), oDoc.NamespaceURI);

        XmlNode nUsers = oDoc.SelectSingleNode("//settings/users");
        if (nUsers == null)
        {
          throw new ConfigFileCorruptException("The users element is missing");
        }

        nUsers.AppendChild(nCurrent);
      }

      SetValue(valueName, value, subCategories, oDoc, nCurrent);

      // The whole document is rewritten on every set, including all other users' and categories'
      // values.
      oDoc.Save(Path.Combine(userConfigFilePath, CreateFilename(sAppName)));
    }

    /// <summary>
    /// Get a per user setting
    /// </summary>
    /// <param name="sAppName">The name of the application </param>
    /// <param name="username">Name of the user. If null or empty the windows username is used</param>
    /// <param name="valueName">The setting that should be retrieved</param>
    /// <param name="subCategories">A list of subcategories in the configuration file</param>
    public string GetUserSetting(string sAppName, string username, string valueName, params string[] subCategories)
    {
      if (string.IsNullOrEmpty(sAppName))
      {
        throw new ArgumentNullException("sAppName");
      }

      if (string.IsNullOrEmpty(valueName))
      {
        throw new ArgumentNullException("valueName");
      }

      if (string.IsNullOrEmpty(username))
      {
        username = GetWindowsUserName();
      }

      XmlDocument oDoc = GetUserDocument(sAppName);

      StringBuilder sb = new StringBuilder();
      sb.Append("//settings/users/" + XmlConvert.EncodeLocalName(username.Trim()));
      if (subCategories != null)
      {
        foreach (string s in subCategories)
        {
          sb.Append("/" + s);
        }
      }

      XmlNode nCurrent = oDoc.SelectSingleNode(sb.ToString());
      if (nCurrent == null)
      {
        // Returns null when a category level is missing, so a value that was never set is not an
        // error.
        return null;
      }

      XmlAttribute attr = nCurrent.Attributes[valueName];
      if (attr == null)
      {
        return null;
      }

      return attr.Value;
    }

    /// <summary>
    /// Set a per system setting. All users upon instantiation of Config wrapper will to this setting will get this value
    /// </summary>
    /// <param name="sAppName">The name of the application</param>
    /// <param name="valueName">The name of the setting that is to be set</param>
    /// <param name="value">The value for the setting that is to be set</param>
    /// <param name="subCategories">A list of subcagories in the configuration file</param>
    public void SetSystemSetting(string sAppName, string valueName, string value, params string[] subCategories)
    {
      if (string.IsNullOrEmpty(sAppName))
      {
        throw new ArgumentNullException("sAppName");
      }

      if (string.IsNullOrEmpty(valueName))
      {
        throw new ArgumentNullException("valueName");
      }

      XmlDocument oDoc = GetSystemDocument(sAppName);

      // System values sit under the single global element, with no per-user level in between.
      XmlNode nCurrent = oDoc.SelectSingleNode("//settings/global");
      if (nCurrent == null)
      {
        throw new ConfigFileCorruptException("Global settings node missing");
      }

      SetValue(valueName, value, subCategories, oDoc, nCurrent);

      oDoc.Save(Path.Combine(systemConfigFilePath, CreateFilename(sAppName)));
    }

    /// <summary>
    /// Get a per system setting
    /// </summary>
    /// <param name="sAppName">The name of the application </param>
    /// <param name="valueName">The setting that should be retrieved</param>
    /// <param name="subCategories">A list of subcategories in the configuration file</param>
    /// <returns>Setting or null</returns>
    public string GetSystemSetting(string sAppName, string valueName, params string[] subCategories)
    {
      if (string.IsNullOrEmpty(sAppName))
      {
        throw new ArgumentNullException("sAppName");
      }
      if (string.IsNullOrEmpty(valueName))
      {
        throw new ArgumentNullException("valueName");
      }

      StringBuilder sb = new StringBuilder();
      sb.Append("//settings/global");
      if (subCategories != null)
      {
        foreach (string s in subCategories)
        {
          sb.Append("/" + s);
        }
      }

      XmlDocument oDoc = GetSystemDocument(sAppName);
      XmlNode nCurrent = oDoc.SelectSingleNode(sb.ToString());
      if (nCurrent == null)
      {
        return null;
      }

      XmlAttribute attr = nCurrent.Attributes[valueName];
      if (attr == null)
      {
        return null;
      }

      return attr.Value;
    }

    /// <summary>
    /// Alias for GetSystemSetting kept for backwards compatibility
    /// </summary>
    /// <param name="sAppName">The application name</param>
    /// <param name="valueName">The value </param>
    /// <param name="subCategories">Hierarchy</param>
    public string GetGlobalSetting(string sAppName, string valueName, params string[] subCategories)
    {
      // Same arguments and results as GetSystemSetting.
      return GetSystemSetting(sAppName, valueName, subCategories);
    }

    /// <summary>
    /// Alias for SetSystemSetting kept for backwards compatibility
    /// </summary>
    /// <param name="appName">The application name</param>
    /// <param name="valueName">The setting name</param>
    /// <param name="value">The value of the setting</param>
    /// <param name="subCategories">Hierarchy</param>
    public void SetGlobalSetting(string appName, string valueName, string value, params string[] subCategories)
    {
      // Same arguments and effects as SetSystemSetting.
      SetSystemSetting(appName, valueName, value, subCategories);
    }

    private string GetWindowsUserName()
    {
      return Environment.UserName;
    }

    /// <remarks> This method should no be used, it is left for backwards compatibility. Sould be removed as soon as
    /// possible, the values in the registry are only defaults taken from the old installation process and is not
    /// supposed to be up to date etc.</remarks>
    [Obsolete("values should not be stored in the registry any more, considder refactoring, insert default value using one of the SetConfigSetting methods or something")]
    public object ReadRegistryConfigSetting(string key, string valuename)
    {
      // Passing null as the default makes a missing value come back as null instead of throwing.
      return Microsoft.Win32.Registry.GetValue(key, valuename, null);
    }

    /// <summary>
    /// Builds the skeleton &lt;settings&gt;&lt;users/&gt;&lt;/settings&gt; or
    /// &lt;settings&gt;&lt;global/&gt;&lt;/settings&gt;. The setters depend on these elements and
    /// throw ConfigFileCorruptException when they are absent.
    /// </summary>
    private void CreateEmptySettingsFile(bool isUserFile, string appName)
    {
      StringWriter sw = new StringWriter();

      XmlTextWriter writer = new XmlTextWriter(sw);
      writer.Formatting = Formatting.Indented;
      writer.WriteStartElement("settings");
      if (isUserFile)
      {
        writer.WriteStartElement("users");
        writer.WriteEndElement();
      }
      else
      {
        writer.WriteStartElement("global");
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
      writer.Flush();

      File.WriteAllText(Path.Combine(isUserFile ? userConfigFilePath : systemConfigFilePath, CreateFilename(appName)), sw.ToString());

      sw.Close();
      sw.Dispose();
    }

    private XmlDocument GetUserDocument(string appName)
    {
      // The file is created on first access, so even a plain read leaves an empty settings file
      // behind.
      if (!File.Exists(Path.Combine(userConfigFilePath, CreateFilename(appName))))
      {
        CreateEmptySettingsFile(true, appName);
      }

      XmlDocument userDoc = new XmlDocument();
      try
      {
        userDoc.Load(Path.Combine(userConfigFilePath, CreateFilename(appName)));
      }
      catch (XmlException)
      {
        throw new ConfigFileCorruptException("Could not create document object");
      }
      return userDoc;
    }

    private XmlDocument GetSystemDocument(string appName)
    {
      if (!File.Exists(Path.Combine(systemConfigFilePath, CreateFilename(appName))))
      {
        CreateEmptySettingsFile(false, appName);
      }

      XmlDocument systemDoc = new XmlDocument();
      try
      {
        systemDoc.Load(Path.Combine(systemConfigFilePath, CreateFilename(appName)));
      }
      catch (XmlException)
      {
        throw new ConfigFileCorruptException("Could not create document object");
      }
      return systemDoc;
    }

    private void SetValue(string valueName, string value, string[] subCategories, XmlDocument doc, XmlNode nCurrent)
    {
      if (subCategories != null)
      {
        XmlNode childNode;
        foreach (string s in subCategories)
        {
          // Each subcategory goes one level deeper. Missing levels are created and existing ones
          // reused, so {"window", "main"} ends up at <current>/window/main.
          childNode = nCurrent.SelectSingleNode("./" + s);
          if (childNode == null)
          {
            childNode = doc.CreateNode(XmlNodeType.Element, s.Trim(), doc.NamespaceURI);
            nCurrent.AppendChild(childNode);
          }
          nCurrent = childNode;
        }
      }

      XmlAttribute attr = nCurrent.Attributes[valueName];

      // A null value deletes the attribute rather than storing it. The getters then return null
      // again, so null consistently means "not set".
      if (value == null)
      {
        if (attr == null)
        {
          return;
        }

        nCurrent.Attributes.Remove(attr);

        return;
      }

      if (attr == null)
      {
        attr = doc.CreateAttribute(valueName);
        nCurrent.Attributes.Append(attr);
      }

      // An empty string is stored as an empty attribute and read back as empty, not as null.
      attr.Value = value;
    }
  }
}
