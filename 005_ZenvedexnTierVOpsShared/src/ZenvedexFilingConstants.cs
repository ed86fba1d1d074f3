/*
 * Provides one shared set of filing locations: absolute base and working folders taken from the
 * user's special folders, plus the relative names "DocumentServer", "General" and "Temp", and the
 * folder and file name for a file watcher. Values are set once in the constructor and exposed
 * read-only through a lazily created single instance.
 */
using System;

namespace Zenvedex.nTier.VOps.Shared
{
    public class ZenvedexFilingConstants
    {
        #region Constructors
        private ZenvedexFilingConstants()
        {
            BaseLocalFolder = @"C:\LogFiles";
            BaseLocalFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            WorkingFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            DocumentServerFolder = "DocumentServer";
            GeneralFolder = "General";
            TempFolder = "Temp";
            // Takes the already resolved WorkingFolder value, so the watcher path and the working
            // folder are the same string.
            FileWatcherPath = WorkingFolder;
            FileWatcherFileName = "temp-9b549608-9bd6-441c-bc84-f0af8c59b255.txt";
        }
        #endregion

        #region Singleton
        private static ZenvedexFilingConstants instance = null;

        /// <summary>
        /// Creates the instance on first read and returns that same object on later reads; the
        /// private constructor leaves this as the only way to get one.
        /// </summary>
        public static ZenvedexFilingConstants Instance
        {
            get
            {
                if (instance == null) 
                {
                    instance = new ZenvedexFilingConstants();
                }
                return instance;
            }
        }
        #endregion 

        #region Properties
        /// <summary>
        /// Private setters mean these values cannot change after the constructor has run.
        /// </summary>
        public string BaseLocalFolder { get; private set; }
        public string DocumentServerFolder { get; private set; }
        public string WorkingFolder { get; private set; }
        public string GeneralFolder { get; private set; }
        public string TempFolder { get; private set; }
        public string FileWatcherPath { get; private set; }
        public string FileWatcherFileName{ get; private set; }
        #endregion
    }
}
