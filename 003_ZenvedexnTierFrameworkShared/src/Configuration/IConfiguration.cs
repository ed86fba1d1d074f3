/*
 * Typed read and write access to configuration values, split into two groups. Plain values are
 * addressed by a value name plus a variable-length run of sub-category names. List values are
 * addressed by a list path, an item index, a child-item path and a value name. Each getter takes
 * its default value as the first argument, while each setter takes the value after the names.
 */
using System;
using System.Collections.Generic;

namespace Zenvedex.nTier.Framework.Shared.Configuration
{
    /// <summary>
    /// Framework Configuration Interface
    /// </summary>
    public interface IConfiguration
    {
        #region Get and Set Methods - Not In List

        /// <summary>
        /// subCategories is a params array, so zero or more category names may follow the value, as
        /// in SetString("Name", "x", "Db", "Main").
        /// </summary>
        void SetString(string valueName, string value, params string[] subCategories);
        string GetString(string defaultValue, string valueName, params string [] subCategories);

        void SetInt(string valueName, int value, params string [] subCategories);
        int GetInt(int defaultValue, string valueName, params string[] subCategories);

        void SetDouble(string valueName, double value, params string [] subCategories);
        double GetDouble(double defaultValue, string valueName, params string [] subCategories);

        void SetBoolean(string valueName, bool value, params string [] subCategories);
        bool GetBoolean(bool defaultValue, string valueName, params string [] subCategories);

        void SetDateTime(string valueName, DateTime value, params string [] subCategories);
        DateTime GetDateTime(DateTime defaultValue, string valueName, params string [] subCategories);

        #endregion


        #region Get and Set Methods - In List

        /// <summary>
        /// Callers can use the count to bound the index they pass to the list getters and setters
        /// below.
        /// </summary>
        int GetListCount(string pathToList);

        void DeleteListItem(string pathToList, int index);

        /// <summary>
        /// One value is addressed by four parts: list path, item index, child-item path and value
        /// name; defaultValue comes first, as in the plain getters.
        /// </summary>
        string GetStringInList(string defaultValue, string pathToList, int index, string pathToListChildItem, string valueName);
        void SetStringInList(string pathToList, int index, string pathToListChildItem, string valueName, string value);

        int GetIntInList(int defaultValue, string pathToList, int index, string pathToListChildItem, string valueName);
        void SetIntInList(string pathToList, int index, string pathToListChildItem, string valueName, int value);

        double GetDoubleInList(double defaultValue, string pathToList, int index, string pathToListChildItem, string valueName);
        void SetDoubleInList(string pathToList, int index, string pathToListChildItem, string valueName, double value);

        bool GetBooleanInList(bool defaultValue, string pathToList, int index, string pathToListChildItem, string valueName);
        void SetBooleanInList(string pathToList, int index, string pathToListChildItem, string valueName, bool value);

        DateTime GetDateTimeInList(DateTime defaultValue, string pathToList, int index, string pathToListChildItem, string valueName);
        void SetDateTimeInList(string pathToList, int index, string pathToListChildItem, string valueName, DateTime value);

        
        /// <summary>
        /// Reverse lookup: from a list path, child path, value name and string value it returns an
        /// int index, which can then be passed to the index-based members above.
        /// </summary>
        int GetIndexInList(string pathToList, string pathToListChildItem, string valueName, string value);
        #endregion
    }
}
