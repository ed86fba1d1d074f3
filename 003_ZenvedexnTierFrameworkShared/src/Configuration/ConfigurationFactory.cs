using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace Zenvedex.nTier.Framework.Shared.Configuration
{
    /// <summary>
    /// Hands out XMLConfiguration objects over cached XmlDocuments: one server document, one user
    /// document, and one per custom user file name. Documents are kept in memory until refreshed,
    /// unloaded, or saved.
    /// </summary>
    public static class ConfigurationFactory
    {
        #region configurationfactory public methods

        /// <summary>
        /// Gets an <see langword="instance"/> that implements the <see cref="IConfiguration"/> <see langword="interface"/>. Keep in mind that
        /// there is only the option to use XML configurations, which does not implicity mean that these are stored in XML databases. 
        /// The file is a simple XML document only used for the storage of configuration values. 
        /// </summary>
        /// <param name="type">the type of configuration that is requested.</param>
        /// <param name="appName">The name of the application.</param>
        /// <returns>An instance of the XMLConfiguration.</returns>
        public static IConfiguration CreateConfiguration(ConfigurationConstants.ConfigType type, string appName)
        {
            string fullpath = string.Empty;
            switch (type)
            {
                case ConfigurationConstants.ConfigType.Server:
                case ConfigurationConstants.ConfigType.XML:
                    // GetFullPath also creates the directory and an empty settings file when
                    // missing, so loading afterwards finds a file.
                    fullpath = GetFullPath(ConfigurationConstants.ConfigType.Server, string.Empty);

                    // The document is loaded only once. Every later configuration of this type
                    // wraps the same XmlDocument, so in-memory changes are shared until flushed.
                    if (serverXMLDocument == null)
                    {
                        serverXMLDocument = GetDocument(type, fullpath);
                    }

                    // appName only goes to XMLConfiguration. The server file path does not depend
                    // on it.
                    return new XMLConfiguration(serverXMLDocument, type, appName);
                case ConfigurationConstants.ConfigType.User:
                case ConfigurationConstants.ConfigType.XMLUSER:
                    fullpath = GetFullPath(ConfigurationConstants.ConfigType.User, string.Empty);

                    if (userXMLDocument == null)
                    {
                        userXMLDocument = GetDocument(type, fullpath);
                    }

                    return new XMLConfiguration(userXMLDocument, type, appName);
                default:
                    // Only Server, XML, User and XMLUSER are supported. Any other value throws here.
                    throw new ConfigurationException(FrameworkSharedConstants.ErrorMessages.Configuration.CreateInvalideConfgurationTypeMessage(type));
            }
        }

        /// <summary>
        /// Refreshes the loaded documents for the provided type, with values from persisted file of the specified configuration
        /// </summary>
        /// <param name="type">the type of configuration that is requested to be refreshed.</param>
        public static void RefreshConfiguration(ConfigurationConstants.ConfigType type)
        {
            string fullpath = string.Empty;

            switch (type)
            {
                case ConfigurationConstants.ConfigType.Server:
                case ConfigurationConstants.ConfigType.XML:
                    fullpath = GetFullPath(ConfigurationConstants.ConfigType.Server, string.Empty);
                    // Reloads into the cached document, so XMLConfiguration objects made earlier
                    // see the reload and their changes are saved.
                    serverXMLDocument = GetDocument(type, fullpath, serverXMLDocument);
                    break;
                case ConfigurationConstants.ConfigType.User:
                case ConfigurationConstants.ConfigType.XMLUSER:
                    fullpath = GetFullPath(ConfigurationConstants.ConfigType.User, string.Empty);
                    userXMLDocument = GetDocument(type, fullpath, userXMLDocument);
                    break;
            }
        }

        /// <summary>
        /// Writes the in-memory document back to the default file. If the type was never loaded,
        /// the cached document is null and nothing is written. Other enum values are ignored.
        /// </summary>
        public static void FlushConfiguration(ConfigurationConstants.ConfigType type)
        {
            string fullpath = string.Empty;

            switch (type)
            {
                case ConfigurationConstants.ConfigType.Server:
                case ConfigurationConstants.ConfigType.XML:
                    fullpath = GetFullPath(ConfigurationConstants.ConfigType.Server, string.Empty);
                    SaveDocument(serverXMLDocument, fullpath);
                    break;
                case ConfigurationConstants.ConfigType.User:
                case ConfigurationConstants.ConfigType.XMLUSER:
                    fullpath = GetFullPath(ConfigurationConstants.ConfigType.User, string.Empty);
                    SaveDocument(userXMLDocument, fullpath);
                    break;
            }
        }

        /// <summary>
        /// Method checks if there is a xml file with user custom configuration (with given file name), and if so, loads it into user custom xml document and returns a IConfiguration object based on the xml document.
        /// If file not exists, a new one is created.
        /// </summary>
        /// <param name="fileName">user custom configuration file name</param>
        /// <returns>any class that implements the <see cref="IConfiguration"/> </returns>
        public static IConfiguration CreateUserCustomConfiguration(string fileName)
        {
            string fullpath = GetFullPath(ConfigurationConstants.ConfigType.User, fileName);
            // A document already loaded for this name is reused, so unsaved changes survive a
            // second Create call.
            XmlDocument userCustomDoc = GetXMLDocFromDictionary(fileName);
            if (userCustomDoc == null)
            {
                userCustomDoc = GetDocument(ConfigurationConstants.ConfigType.User, fullpath);
            }
            // The dictionary key is the name as passed, not the path. "a" and "a.xml" become
            // separate entries for one file.
            if (!XmlDocDictionary.ContainsKey(fileName))
            {
                XmlDocDictionary.Add(fileName, userCustomDoc);
            }

            // The file name doubles as the application name for this configuration.
            return new XMLConfiguration(userCustomDoc, ConfigurationConstants.ConfigType.User, fileName);
        }

        /// <summary>
        /// Method checks if there is a user custom configuration file and if so loads it from it.
        /// </summary>
        /// <param name="fileName">user custom configuration file name</param>
        public static void RefreshUserCustomConfiguration(string fileName)
        {
            string fullpath = GetFullPath(ConfigurationConstants.ConfigType.User, fileName);
            // Always reads from disk. GetDocument never returns null, so the check below always
            // passes.
            XmlDocument userCustomDoc = GetDocument(ConfigurationConstants.ConfigType.User, fullpath, GetXMLDocFromDictionary(fileName));
            if (userCustomDoc != null)
            {
                // Replaces the entry only if the name was registered by
                // CreateUserCustomConfiguration. Otherwise the reloaded document is discarded.
                UpdateXMLDocToDictionary(userCustomDoc, fileName);
            }
        }

        /// <summary>
        /// Method saves custom configuration xml document to file system. 
        /// </summary>
        /// <param name="fileName">user custom configuration file name</param>
        public static void FlushUserCustomConfiguration(string fileName)
        {
            // A name that was never created or was already unloaded is skipped, and no file is
            // touched.
            XmlDocument userCustomDoc = GetXMLDocFromDictionary(fileName);
            if (userCustomDoc != null)
            {
                string fullpath = GetFullPath(ConfigurationConstants.ConfigType.User, fileName);
                SaveDocument(userCustomDoc, fullpath);
                // Re-stores the same instance, so existing configurations keep pointing at the
                // saved document.
                UpdateXMLDocToDictionary(userCustomDoc, fileName);
            }
        }


        /// <summary>
        /// Saves the document before forgetting it, so edits are not lost. The next Create reloads
        /// from disk.
        /// </summary>
        public static void UnloadUserCustomConfiguration(string fileName)
        {
            XmlDocument userCustomDoc = GetXMLDocFromDictionary(fileName);
            if (userCustomDoc != null)
            {
                string fullpath = GetFullPath(ConfigurationConstants.ConfigType.User, fileName);
                SaveDocument(userCustomDoc, fullpath);
                RemoveXMLDocFromDictionary(fileName);
            }
        }





        #endregion configurationfactory public methods

        #region Private methods

        /// <summary>
        /// Returns the full path of configuration with respect to the <see cref="ConfigurationConstants.ConfigType"/>.
        /// </summary>
        /// <param name="configurationType">the type of configuration file to get the full path of.</param>
        /// <param name="fileName">name of file - if it is empty then default file name is provided depending on the type.</param>
        /// <returns>The full path to the configuration file </returns>
        public static string GetFullPath(ConfigurationConstants.ConfigType configurationType, string fileName)
        {
            string fullPath = string.Empty;

            // An empty name selects the default file for the type, for example
            // "ZenvedexServer.config.xml".
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = CreateFileName(configurationType);
            }
            else
            {
                fileName = GetValidFileName(fileName);
            }

            switch (configurationType)
            {
                case ConfigurationConstants.ConfigType.Server:
                case ConfigurationConstants.ConfigType.XML:
                    fullPath = Path.Combine(FrameworkSharedGlobals.Paths.ServerConfigFilePath, fileName);
                    // The directory check runs on every call, so a deleted config folder is
                    // recreated on next access.
                    CheckDirectory(FrameworkSharedGlobals.Paths.ServerConfigFilePath);
                    break;
                case ConfigurationConstants.ConfigType.User:
                case ConfigurationConstants.ConfigType.XMLUSER:
                    fullPath = Path.Combine(FrameworkSharedGlobals.Paths.UserConfigFilePath, fileName);
                    CheckDirectory(FrameworkSharedGlobals.Paths.UserConfigFilePath);
                    break;
                default:
                    throw new ConfigurationException(FrameworkSharedConstants.ErrorMessages.Configuration.CreateInvalideConfgurationTypeMessage(configurationType));
            }

            // create empty documents if file does not exists
            if (!File.Exists(fullPath))
            {
                // A missing file is created holding just the root element, so XmlDocument.Load
                // always finds a root.
                CreateEmptySettingsFile(configurationType, fullPath);
            }

            return fullPath;
        }


        /// <summary>
        /// Adds ".xml" only when the name contains no ".xml" anywhere. "settings" becomes
        /// "settings.xml", but "a.xml.bak" is left unchanged.
        /// </summary>
        private static string GetValidFileName(string fileName)
        {
            //Make sure that the fileName will have an xml ext
            if (!fileName.Contains(".xml"))
            {
                return fileName = fileName + ".xml";
            }
            else
            {
                return fileName;
            }
        }

        /// <summary>
        /// Checks if a directory exists, and if not creates it
        /// </summary>
        /// <param name="directoryPath">the path of the directory</param>
        private static void CheckDirectory(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }

        private static XmlDocument userXMLDocument;
        private static XmlDocument serverXMLDocument;

        /// <summary>
        /// Loads into the given document, or a new one. A missing file leaves it as it is (a new
        /// one has no root). A malformed file throws ExceptionBase, and the XmlException detail
        /// is not passed on.
        /// </summary>
        private static XmlDocument GetDocument(ConfigurationConstants.ConfigType configurationType, string fullpath, XmlDocument doc = null)
        {
            doc = doc ?? new XmlDocument();
            try
            {
                if (File.Exists(fullpath))
                {
                    doc.Load(fullpath);
                }
            }
            catch (XmlException)
            {
                throw new ExceptionBase("Could not create document object");
            }
            return doc;

        }

        /// <summary>
        /// Creates an empty settings xml file on the specified path
        /// </summary>
        /// <param name="configurationType">the type of configuration</param>
        /// <param name="fullpath">the file path</param>
        private static void CreateEmptySettingsFile(ConfigurationConstants.ConfigType configurationType, string fullpath)
        {
            // Create the document with only the root node for the configuration type
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringWriter);
            writer.Formatting = Formatting.Indented;
            // The root element name depends on the type, so server and user files have different
            // roots.
            writer.WriteStartElement(ConfigurationConstants.XMLConfigurationConstants.CreateXMLRootNode(configurationType));
            writer.WriteEndElement();
            writer.Flush();
            // Overwrites any existing file. It is called only when the file does not exist.
            File.WriteAllText(fullpath, stringWriter.ToString());
            stringWriter.Flush();
            stringWriter.Close();
            stringWriter.Dispose();
        }

        /// <summary>
        /// Creates a filename for the configuration based on the provided type.
        /// </summary>
        /// <param name="type">the type of the configuration</param>
        /// <returns>file name</returns>
        private static string CreateFileName(ConfigurationConstants.ConfigType type)
        {
            // Example: ConfigType.User gives "ZenvedexUser.config.xml".
            return "Zenvedex" + type.ToString() + ".config.xml";
        }

        /// <summary>
        /// Retrieves XML doc from dictionary by file name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static XmlDocument GetXMLDocFromDictionary(string fileName)
        {
            XmlDocument xmlDoc = null;
            // A null or empty name and an unknown name all return null instead of throwing.
            if (XmlDocDictionary != null && XmlDocDictionary.Count > 0 && !string.IsNullOrEmpty(fileName) && XmlDocDictionary.ContainsKey(fileName))
            {
                XmlDocDictionary.TryGetValue(fileName, out xmlDoc);
            }
            return xmlDoc;
        }

        private static void UpdateXMLDocToDictionary(XmlDocument xmlDoc, string fileName)
        {
            // Update only replaces existing entries. It never adds a new one.
            if (XmlDocDictionary != null && XmlDocDictionary.Count > 0 && !string.IsNullOrEmpty(fileName) && XmlDocDictionary.ContainsKey(fileName))
            {
                XmlDocDictionary[fileName]=xmlDoc;
            }
        }

        private static void RemoveXMLDocFromDictionary(string fileName)
        {
            // An absent name is ignored, so unloading twice does nothing.
            if (XmlDocDictionary != null && XmlDocDictionary.Count > 0 && !string.IsNullOrEmpty(fileName) && XmlDocDictionary.ContainsKey(fileName))
            {
                XmlDocDictionary.Remove(fileName);
            }
        }

        private static void SaveDocument(XmlDocument doc, string fullPath)
        {
            // A null document is skipped, leaving the file on disk as it was.
            if (doc != null)
            {
                doc.Save(fullPath);
            }
        }


        #endregion Private methods

        /// <summary>
        /// Shared by all callers with no locking. Keys are the file names exactly as passed.
        /// </summary>
        private static Dictionary<string, XmlDocument> XmlDocDictionary = new Dictionary<string, XmlDocument>();
    }


}
