namespace Zenvedex.nTier.Framework.Shared.Configuration
{
    using System;
    using System.Xml;
    using System.Text;

	/// <summary>
    /// Implementation of IConfiguration that uses an XML document as the back end.
    /// </summary>
    public class XMLConfiguration : IConfiguration
	{
        /// <summary>
        /// Selects which root element the XPath queries look under, through
        /// ConfigurationConstants.XMLConfigurationConstants.CreateXMLRootNode.
        /// </summary>
        private ConfigurationConstants.ConfigType configurationType;
        /// <summary>
        /// Every read and write works on this one in-memory document; GetDocument always hands back
        /// this instance.
        /// </summary>
        private XmlDocument xmlDocument;
        /// <summary>
        /// Name of the child element under the root that holds this application's settings; all
        /// single-value getters and setters are scoped to it.
        /// </summary>
        private string applicationName;

        /// <summary>
        /// Initializes a new XMLConfiguration object.
        /// </summary>
        /// <param name="xmlDoc">The xml document which contains the configuration data</param>
        /// <param name="configType">the configuration type enumerated value to be stored in given document</param>
        /// <param name="appName">Application name to be used when retrieving or setting configuration values</param>
        public XMLConfiguration(XmlDocument xmlDoc, ConfigurationConstants.ConfigType configType, string appName)
        {
            this.configurationType = configType;
            this.xmlDocument = xmlDoc;
            this.applicationName = appName;
        }


        #region Local methods to set and get configuration and make sure the file is loaded and saved correctly.
        /// <summary>
        /// Writes one attribute under root/applicationNode/subNodes, creating any missing elements
        /// on the way, and saves only when something actually changed.
        /// </summary>
        private void SetSetting(string applicationNode, string keyName, string value, params string[] subNodes)
        {
            // An empty application node or key name would produce an invalid XPath or attribute
            // name, so both are rejected up front.
            if (string.IsNullOrEmpty(applicationNode))
            {
                throw new ArgumentNullException("applicationNode");
            }

            if (string.IsNullOrEmpty(keyName))
            {
                throw new ArgumentNullException("keyName");
            }

            //-> Get the document
            XmlDocument doc = this.GetDocument();
            // Set by node creation and by SetValue; stays false when the stored value already
            // matches, which avoids a needless save.
            bool saveRequired = false;
            // The "//" prefix finds the root element at any depth, not only as the document
            // element.
            XmlNode xmlConfigRoot = doc.SelectSingleNode("//" + ConfigurationConstants.XMLConfigurationConstants.CreateXMLRootNode(configurationType));
            if (xmlConfigRoot == null)
            {
                // Without the root element there is nowhere to create the application node, so the
                // document is treated as corrupt instead of being repaired.
                throw new ConfigurationException("The configuration file is corrupt.");
            }

            XmlNode curNode = xmlConfigRoot.SelectSingleNode("./" + applicationNode);
            if (curNode == null)
            {
                // The new element takes the document's NamespaceURI so later XPath lookups without
                // a prefix still find it.
                curNode = doc.CreateNode(XmlNodeType.Element, applicationNode, doc.NamespaceURI);
                xmlConfigRoot.AppendChild(curNode);
                saveRequired = true;
            }

            // SetValue may also create subNodes elements, and a null value removes the attribute.
            SetValue(keyName, value, subNodes, doc, curNode, ref saveRequired);

            if (saveRequired)
            {
                SaveDocument(doc);
            }
        }


        /// <summary>
        /// Returns null both when the element path is missing and when the attribute is missing, so
        /// callers cannot tell the two apart.
        /// </summary>
        private string GetSetting(string applicationNode, string keyName, params string[] subNodes)
        {
            if (string.IsNullOrEmpty(applicationNode))
            {
                throw new ArgumentNullException("applicationNode");
            }

            if (string.IsNullOrEmpty(keyName))
            {
                throw new ArgumentNullException("keyName");
            }

            // Builds //root/applicationNode/sub1/sub2...; subNodes entries go into the XPath
            // untrimmed, whereas GetOrCreateNode trims the names it creates.
            StringBuilder sb = new StringBuilder();
            sb.Append("//" + ConfigurationConstants.XMLConfigurationConstants.CreateXMLRootNode(configurationType) + "/" + applicationNode);
            if (subNodes != null)
            {
                foreach (string s in subNodes)
                {
                    sb.Append("/" + s);
                }
            }
            // find node.
            XmlDocument doc = GetDocument();
            // SelectSingleNode returns the first match, so if sibling elements share a name, only
            // the first one is read.
            XmlNode confNode = doc.SelectSingleNode(sb.ToString());
            if (confNode == null)
            {
                return null;
            }

            XmlAttribute confAttribute = confNode.Attributes[keyName];
            if (confAttribute == null)
            {
                return null;
            }
            else
            {
                return confAttribute.Value;
            }
        }
        #endregion Local methods to set and get configuration and make sure the file is loaded and saved correctly.


        #region IConfiguration Implementation Methods
        /// <summary>
        /// Gets the specified configuration value in the specified service.
        /// </summary>
        /// <param name="defaultValue">The value returned if the specified configuration value is not found.</param>
        /// <param name="keyName">The configuration name to retrieve.</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        /// <returns>The service's configuration value.</returns>
        public string GetString(string defaultValue, string keyName, params string[] subNodes)
        {
            // A missing value falls back to defaultValue; a stored empty string is returned as is.
            string retString = GetSetting(applicationName, keyName, subNodes);
            if (retString == null)
            {
                return defaultValue;
            }
            return retString;
        }


        /// <summary>
        /// Sets the specified configuration value; a null value deletes it.
        /// </summary>
        /// <param name="keyName">The configuration name to set.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        public void SetString(string keyName, string value, params string[] subNodes)
        {
            // Passing a null value removes the attribute instead of storing an empty one.
            SetSetting(applicationName, keyName, value, subNodes);
        }


        /// <summary>
        /// This method retrieves the int value for a specific configuration value without worrying about conversions.
        /// </summary>
        /// <param name="defaultValue">The value returned if the specified configuration value is not found.</param>
        /// <param name="keyName">The configuration name to retrieve.</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        /// <returns>The service's configuration value.</returns>
        public int GetInt(int defaultValue, string keyName, params string[] subNodes)
        {
            // A missing value returns the default, but a present value that does not parse throws
            // instead of falling back.
            string strValue = GetSetting(applicationName, keyName, subNodes);
            if (strValue == null)
            {
                return defaultValue;
            }
            int nValue = 0;
            // Parses with the current culture, matching the culture-dependent value.ToString() in
            // SetInt.
            if (Int32.TryParse(strValue, out nValue))
            {
                return nValue;
            }
            else
            {
                throw new ConfigurationException("The configuration file is corrupt.");
            }
        }


        /// <summary>
        /// This method sets the int value for a specific configuration value without worrying about conversions.
        /// </summary>
        /// <param name="keyName">The configuration name to set.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        public void SetInt(string keyName, int value, params string[] subNodes)
        {
            // Formatted with the current culture; GetInt reads it back with the same culture
            // rules.
            SetSetting(applicationName, keyName, value.ToString(), subNodes);
        }


        /// <summary>
        /// This method retrieves the double value for a specific configuration value without worrying about conversions.
        /// </summary>
        /// <param name="defaultValue">The value returned if the specified configuration value is not found</param>
        /// <param name="keyName">The configuration name to retrieve.</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        /// <returns>The service's configuration value.</returns>
        public double GetDouble(double defaultValue, string keyName, params string[] subNodes)
        {
            // A missing value returns the default; an unparsable value throws
            // ConfigurationException.
            string strValue = GetSetting(applicationName, keyName, subNodes);
            if (strValue == null)
            {
                return defaultValue;
            }
            double dbValue = 0;
            // Double.TryParse uses the current culture, so a value written under a culture with a
            // comma decimal separator may read back differently under another culture.
            if (Double.TryParse(strValue, out dbValue))
            {
                return dbValue;
            }
            else
            {
                throw new ConfigurationException("The configuration file is corrupt.");
            }
        }

        /// <summary>
        /// This method sets the double value for a specific configuration value without worrying about conversions.
        /// </summary>
        /// <param name="keyName">The configuration name to set</param>
        /// <param name="value">The value to set</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        public void SetDouble(string keyName, double value, params string[] subNodes)
        {
            // value.ToString() uses the current culture's decimal separator.
            SetSetting(applicationName, keyName, value.ToString(), subNodes);
        }


        /// <summary>
        /// This overload takes a double and stores it exactly as SetDouble does; GetDateTime will
        /// only accept the result if it parses as a date.
        /// </summary>
        public void SetDateTime(string keyName, double value, params string[] subNodes)
        {
            SetSetting(applicationName, keyName, value.ToString(), subNodes);
        }


        /// <summary>
        /// This method retrieves the bool value for a specific configuration value without worrying about conversions.
        /// </summary>
        /// <param name="defaultValue">The value returned if the specified configuration value is not found.</param>
        /// <param name="keyName">The configuration name to retrieve.</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        /// <returns>The service's configuration value.</returns>
        public bool GetBoolean(bool defaultValue, string keyName, params string[] subNodes)
        {
            // Booleans are stored as "1" or "0"; see SetBoolean.
            string strValue = GetSetting(applicationName, keyName, subNodes);
            // Unlike the other getters, an empty string also falls back to defaultValue here.
            if (string.IsNullOrEmpty(strValue))
            {
                return defaultValue;
            }
            // Any stored text other than "0" reads as true, so "false" or "no" also count as true.
            return !strValue.Equals("0");
        }


        /// <summary>
        /// This method sets the bool value for a specific configuration value without worrying about conversions.
        /// </summary>
        /// <param name="keyName">The configuration name to set.</param>
        /// <param name="value">The value to set</param>
        /// <param name="subNodes">Any additional setting levels you wish to further restrict the selected configuration</param>
        public void SetBoolean(string keyName, bool value, params string[] subNodes)
        {
            SetSetting(applicationName, keyName, value ? "1" : "0", subNodes);
        }


        /// <summary>
        /// A missing value returns the default; a present but unparsable value throws
        /// ConfigurationException.
        /// </summary>
        public DateTime GetDateTime(DateTime defaultValue, string keyName, params string[] subNodes)
        {
            string strValue = GetSetting(applicationName, keyName, subNodes);
            if (strValue == null)
            {
                return defaultValue;
            }
            DateTime dtValue;
            // Parses with current-culture rules; the sortable form written by SetDateTime, for
            // example "2020-01-31 13:05:00", parses under typical cultures.
            if (DateTime.TryParse(strValue, out dtValue))
            {
                return dtValue;
            }
            else
            {
                throw new ConfigurationException("The configuration file is corrupt.");
            }
        }

        public void SetDateTime(string keyName, DateTime value, params string[] subNodes)
        {
            // A fixed yyyy-MM-dd HH:mm:ss pattern with 24-hour time, no fractional seconds and no
            // time zone, so any sub-second part and the Kind are lost.
            SetSetting(applicationName, keyName, value.ToString("yyyy-MM-dd HH:mm:ss"), subNodes);
        }

        #endregion IConfiguration Implementation Methods



        /// <summary>
        /// Returns the filename to be used given the current type
        /// </summary>
        /// <param name="type">configuration type</param>
        /// <returns>string 'filename' of the configuration file to be used</returns>
        public static string CreateFilename(ConfigurationConstants.ConfigType type)
        {
            // The enum value's name goes into the file name; for a value named Server the result
            // is "ZenvedexServer.config.xml".
            return "Zenvedex" + type + ".config.xml";
        }


        /// <summary>
        /// gets a handle to the current xml document to use
        /// </summary>
        /// <returns>Xml document object containing the configuration data</returns>
        private XmlDocument GetDocument()
        {
            return this.xmlDocument;
        }

        /// <summary>
        /// Sets or removes the attribute valueName on the node reached through subCategories,
        /// raising valueChanged only on a real change.
        /// </summary>
        private void SetValue(string valueName, string value, string[] subCategories, XmlDocument doc, XmlNode nCurrent, ref bool valueChanged)
        {
            // Missing intermediate elements are created even when value is null and nothing is
            // then removed, so a delete can still flag a save.
            nCurrent = this.GetOrCreateNode(subCategories, doc, nCurrent, ref valueChanged);

            XmlAttribute aValue = nCurrent.Attributes[valueName];

            if (value == null)
            {
                if (aValue == null)
                {
                    return;
                }
                // A null value means delete; if the attribute is already absent, this is a no-op.
                nCurrent.Attributes.Remove(aValue);
                valueChanged = true;
                return;
            }

            if (aValue == null)
            {
                aValue = doc.CreateAttribute(valueName);
                nCurrent.Attributes.Append(aValue);
                valueChanged = true;
            }

            // An attribute created just above has an empty value, so writing an empty string only
            // counts as a change through the creation step.
            if (aValue.Value != value)
            {
                aValue.Value = value;
                valueChanged = true;
            }
        }

        /// <summary>
        /// Walks or creates one child element per entry in subCategories, starting at nCurrent; a
        /// null or empty array returns nCurrent unchanged.
        /// </summary>
        private XmlNode GetOrCreateNode(string[] subCategories, XmlDocument doc, XmlNode nCurrent, ref bool saveRequired)
        {
            if (subCategories != null)
            {
                foreach (string s in subCategories)
                {
                    XmlNode temp = nCurrent.SelectSingleNode("./" + s);
                    if (temp == null)
                    {
                        temp = doc.CreateNode(XmlNodeType.Element, s.Trim(), doc.NamespaceURI);
                        nCurrent.AppendChild(temp);
                        saveRequired = true;
                    }
                    nCurrent = temp;
                }
            }
            return nCurrent;
        }


        /// <summary>
        /// gets a handle to the current node to use
        /// </summary>
        /// <param name="path">string document path to server node that contains</param>
        /// <param name="doc">XML document containing the configuration data</param>
        /// <returns>XmlNodeList of all nodes that match the path provided</returns>
        private XmlNodeList GetNodeList(string path, out XmlDocument doc)
        {
            StringBuilder xPath = new StringBuilder();
            // GetApplicationRootNodePath clears the builder before appending the prefix.
            this.GetApplicationRootNodePath(xPath);
            xPath.Append("/" + path);

            doc = this.GetDocument();
            XmlNodeList xNodeList = doc.SelectNodes(xPath.ToString());

            return xNodeList;
        }


        /// <summary>
        /// Corrects the given path provided to ensure it is correct for processing in the configuration
        /// </summary>
        /// <param name="path">string path for the node location</param>
        /// <returns>string corrected path for the node location</returns>
        private string MakeValidPath(string path)
        {
            string newPath = path.Replace("\\", "/");
            while (newPath.StartsWith("/"))
            {
                newPath = newPath.Substring(1);
            }

            while (newPath.EndsWith("/"))
            {
                newPath = newPath.Substring(0, newPath.Length - 1);
            }
            return newPath;
        }



        /// <summary>
        /// Returns the number of nodes in the specified pathtoList.
        /// </summary>
        /// <param name="pathToList">The path to the list</param>
        /// <returns>The number of elements in the list.</returns>
        public int GetListCount(string pathToList)
        {
            XmlDocument doc;
            XmlNodeList listNodes = this.GetNodeList(pathToList, out doc);
            return listNodes.Count;
        }


        /// <summary>
        /// Deletes the item at the specified index of the corresponding list.
        /// </summary>
        /// <param name="pathToList">The path to the list.</param>
        /// <param name="index">The index to the item in the list.</param>
        public void DeleteListItem(string pathToList, int index)
        {
            pathToList = MakeValidPath(pathToList);
            XmlDocument doc;
            XmlNodeList listNodes = this.GetNodeList(pathToList, out doc);
            if (index < 0 || index >= listNodes.Count)
            {
                // this is a safe delete... if the index is not found ignore it.
                return;
            }

            // The last path segment names the list item element; the segments before it lead to
            // that item's parent. Example: "Servers/Server" gives the parent path ["Servers"].
            string[] subNodesTemp = pathToList.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string[] subNodes = new string[subNodesTemp.Length - 1];
            Array.Copy(subNodesTemp, subNodes, subNodesTemp.Length - 1);

            StringBuilder xPath = new StringBuilder();
            this.GetApplicationRootNodePath(xPath);

            // Null when the application node is absent; the index check above has already returned
            // in that case, because the list would be empty.
            XmlNode appConfigNode = doc.SelectSingleNode(xPath.ToString());

            bool saveRequired = false;
            // If any parent element had to be created, the list item cannot sit under it, so the
            // removal and the save are skipped.
            XmlNode confNode = this.GetOrCreateNode(subNodes, doc, appConfigNode, ref saveRequired);
            if (!saveRequired)
            {
                XmlNode removeMe = listNodes.Item(index);
                // RemoveChild requires removeMe to be a direct child of confNode; the parent path
                // and the list XPath are built from the same segments.
                confNode.RemoveChild(removeMe);
                this.SaveDocument(doc);
            }
        }


        /// <summary>
        /// Sets the configuration value in the specified list at the specified index and subcategory.
        /// </summary>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <param name="value">The value.</param>
        public void SetStringInList(string pathToList, int index,
            string pathToListChildItem, string valueName, string value)
        {
            pathToList = MakeValidPath(pathToList);
            pathToListChildItem = MakeValidPath(pathToListChildItem);
            XmlDocument doc;
            bool saveRequired = false;
            XmlNodeList listNodes = this.GetNodeList(pathToList, out doc);
            XmlNode confNode = null;

            // get the list node at the index specified.. if the listNodes.Count == index then create a new one.
            if (index == listNodes.Count)
            {
                // Splits into parent segments and item element name, the same way DeleteListItem
                // does. A path without segments would make the array length negative and throw.
                string[] subNodesTemp = pathToList.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                string[] subNodes = new string[subNodesTemp.Length - 1];
                Array.Copy(subNodesTemp, subNodes, subNodesTemp.Length - 1);

                StringBuilder xPath = new StringBuilder();
                this.GetApplicationRootNodePath(xPath);

                XmlNode appConfigNode = doc.SelectSingleNode(xPath.ToString());
                if (appConfigNode == null)
                {
                    // Appended to the root element, past any XML declaration or comment.
                    appConfigNode = doc.CreateNode(XmlNodeType.Element, applicationName, doc.NamespaceURI);
                    doc.DocumentElement.AppendChild(appConfigNode);
                }

                appConfigNode = this.GetOrCreateNode(subNodes, doc, appConfigNode, ref saveRequired);
                // The new item is appended after any existing siblings, so it becomes the item at
                // position index in the list.
                confNode = doc.CreateNode(XmlNodeType.Element, subNodesTemp[subNodesTemp.Length - 1], doc.NamespaceURI);
                appConfigNode.AppendChild(confNode);
                saveRequired = true;

            }
            else if (index < listNodes.Count)
            {
                confNode = listNodes.Item(index);
            }

            if (confNode != null)
            {
                // get the attribute
                XmlAttribute att = this.GetAttribute(doc, confNode, pathToListChildItem, valueName, ref saveRequired);
                // if the attribute value doesn't exist or is different set its value
                if (att.Value != value)
                {
                    att.Value = value;
                    saveRequired = true;
                }
            }
            if (saveRequired)
            {
                this.SaveDocument(doc);
            }
        }

        /// <summary>
        /// Returns the attribute on the node reached from listItemNode through pathToListChildItem,
        /// creating the nodes and an empty attribute when missing; saveRequired reports whether
        /// anything was created.
        /// </summary>
        private XmlAttribute GetAttribute(XmlDocument doc, XmlNode listItemNode, string pathToListChildItem, string valueName, ref bool saveRequired)
        {
            // An empty child path gives no segments, so the attribute is placed on the list item
            // itself.
            string[] subNodes = pathToListChildItem.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            XmlNode confNode = this.GetOrCreateNode(subNodes, doc, listItemNode, ref saveRequired);

            XmlAttribute att = null;
            if (confNode != null)
            {
                att = confNode.Attributes[valueName];
                if (att == null)
                {
                    att = doc.CreateAttribute(valueName);
                    confNode.Attributes.Append(att);
                    saveRequired = true;
                }
            }
            return att;
        }


        /// <summary>
        /// gets a handle to the current configuration node to use within the document object
        /// </summary>
        /// <param name="xPath">StringBuilder object containing a path to the document node that is needed</param>
        private void GetApplicationRootNodePath(StringBuilder xPath)
        {
            // Clears the builder first, so a reused StringBuilder never accumulates old paths.
            xPath.Remove(0, xPath.Length);
            xPath.Append("//" + ConfigurationConstants.XMLConfigurationConstants.CreateXMLRootNode(configurationType) + "/" + applicationName);
        }


        /// <summary>
        /// Saves the specified document to file.
        /// </summary>
        /// <param name="doc">The document to store.</param>
        private void SaveDocument(XmlDocument doc)
        {
            ConfigurationFactory.FlushConfiguration(configurationType);
        }


        #region IConfiguration Implementation Methods - Lists


        /// <summary>
        /// Returns the a configuration value in the specified list at the specified index
        /// and subcategory.
        /// </summary>
        /// <param name="defaultValue">Value returned if the configuration is not found</param>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <returns>Configuration value from the list at the specified index.</returns>
        public string GetStringInList(string defaultValue, string pathToList, int index,
            string pathToListChildItem, string valueName)
        {
            XmlDocument doc;
            XmlNodeList listNodes = this.GetNodeList(pathToList, out doc);
            string retString = null;
            if (listNodes != null && listNodes.Count > index)
            {
                XmlNode confNode = listNodes.Item(index).CloneNode(true);
                bool saveRequired = false;
                // The lookup works on a copy of the item, so the nodes or the attribute it adds
                // never reach the document; a created attribute signals "not found".
                XmlAttribute att = this.GetAttribute(doc, confNode, pathToListChildItem, valueName, ref saveRequired);
                if (!saveRequired)
                {
                    retString = att.Value;
                }
            }
            // A missing item, missing path or missing attribute all produce defaultValue.
            return retString ?? defaultValue;
        }


        /// <summary>
        /// Returns the Int32 configuration value in the specified list at the specified index
        /// and subcategory.
        /// </summary>
        /// <param name="defaultValue">Value returned if the configuration is not found</param>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <returns>Int32 value from the list at the specified index.</returns>
        public int GetIntInList(int defaultValue, string pathToList, int index,
            string pathToListChildItem, string valueName)
        {
            // Unlike GetInt, an unparsable value returns defaultValue instead of throwing.
            string strValue = this.GetStringInList(null, pathToList, index, pathToListChildItem, valueName);
            int retValue = 0;
            if (strValue != null && Int32.TryParse(strValue, out retValue))
            {
                return retValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Sets an Int32 configuration value in the specified list at the specified index
        /// and subcategory.
        /// </summary>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <param name="value">The value.</param>
        public void SetIntInList(string pathToList, int index,
            string pathToListChildItem, string valueName, int value)
        {
            // Uses a current-culture ToString(), matching Int32.TryParse in GetIntInList.
            this.SetStringInList(pathToList, index, pathToListChildItem, valueName, value.ToString());
        }


        /// <summary>
        /// Returns the Double configuration value in the specified list at the specified index
        /// and subcategory.
        /// </summary>
        /// <param name="defaultValue">Value returned if the configuration is not found</param>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <returns>Double value from the list at the specified index.</returns>
        public double GetDoubleInList(double defaultValue, string pathToList, int index,
            string pathToListChildItem, string valueName)
        {
            // An unparsable value silently falls back to the default.
            string strValue = this.GetStringInList(null, pathToList, index, pathToListChildItem, valueName);
            double retValue = 0.0;
            if (strValue != null && Double.TryParse(strValue, out retValue))
            {
                return retValue;
            }
            return defaultValue;
        }


        /// <summary>
        /// Sets an Double configuration value in the specified list at the specified index
        /// and subcategory.
        /// </summary>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <param name="value">The value.</param>
        public void SetDoubleInList(string pathToList, int index,
            string pathToListChildItem, string valueName, double value)
        {
            this.SetStringInList(pathToList, index, pathToListChildItem, valueName, value.ToString());
        }


        /// <summary>
        /// Returns the Boolean configuration value in the specified list at the specified
        /// index and subcategory.
        /// </summary>
        /// <param name="defaultValue">Value returned if the configuration is not found</param>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <returns>Boolean value from the list at the specified index.</returns>
        public bool GetBooleanInList(bool defaultValue, string pathToList, int index,
            string pathToListChildItem, string valueName)
        {
            // An empty string counts as true here, unlike GetBoolean, which treats empty as
            // missing.
            string strValue = this.GetStringInList(null, pathToList, index, pathToListChildItem, valueName);
            if (strValue == null)
            {
                return defaultValue;
            }
            return !strValue.Equals("0");
        }


        /// <summary>
        /// Sets a Boolean configuration value in the specified list at the specified
        /// index and subcategory.
        /// </summary>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <param name="value">The value.</param>
        public void SetBooleanInList(string pathToList, int index,
            string pathToListChildItem, string valueName, bool value)
        {
            this.SetStringInList(pathToList, index, pathToListChildItem, valueName, value ? "1" : "0");
        }


        /// <summary>
        /// Returns the DateTime configuration value in the specified list at the specified
        /// index and subcategory.
        /// </summary>
        /// <param name="defaultValue">Value returned if the configuration is not found</param>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <returns>DateTime value from the list at the specified index.</returns>
        public DateTime GetDateTimeInList(DateTime defaultValue, string pathToList, int index,
            string pathToListChildItem, string valueName)
        {
            string strValue = this.GetStringInList(null, pathToList, index, pathToListChildItem, valueName);
            DateTime retValue;
            // An unparsable value returns the default instead of throwing.
            if (strValue != null && DateTime.TryParse(strValue, out retValue))
            {
                return retValue;
            }
            return defaultValue;
        }


        /// <summary>
        /// Sets an DateTime configuration value in the specified list at the specified
        /// index and subcategory.
        /// </summary>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="index">The index into the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <param name="value">The value.</param>
        public void SetDateTimeInList(string pathToList, int index,
            string pathToListChildItem, string valueName, DateTime value)
        {
            // Same fixed format as SetDateTime, so list dates and single dates are stored alike.
            this.SetStringInList(pathToList, index, pathToListChildItem, valueName, value.ToString("yyyy-MM-dd HH:mm:ss"));
        }


        /// <summary>
        /// Returns the index into the list that has the given value
        /// for a List sub category for a configuration.
        /// </summary>
        /// <param name="pathToList">The full path to the list.</param>
        /// <param name="pathToListChildItem">The list child item path.</param>
        /// <param name="valueName">The value name.</param>
        /// <param name="value">The value.</param>
        /// <returns>index to the list item that has the specified value for the child value.</returns>
        public int GetIndexInList(string pathToList, string pathToListChildItem, string valueName, string value)
        {
            XmlDocument doc;
            XmlNodeList listNodes = this.GetNodeList(pathToList, out doc);
            if ((listNodes != null) && (listNodes.Count > 0))
            {
                for (int nIndex = 0; nIndex < listNodes.Count; ++nIndex)
                {
                    XmlNode confNode = listNodes.Item(nIndex).CloneNode(true);
                    bool saveRequired = false;
                    // A missing attribute is created empty on a copy of the item, never in the
                    // document, so searching for an empty value matches items that lack it.
                    XmlAttribute att = this.GetAttribute(doc, confNode, pathToListChildItem, valueName, ref saveRequired);
                    if ((att != null) && (att.Value == value))
                    {
                        return nIndex;
                    }
                }
            }
            return -1;
        }


        #endregion IConfiguration Implementation Methods - Lists
    }
}
