using System;
using System.Windows.Forms;
using Zenvedex.UI.Tools;


namespace Zenvedex.Config
{
/// <summary>
/// Provides access to the command line arguments
/// </summary>
    public class CommandLineManager
    {
        /// <summary>
        /// Created lazily on first access to SingleInstance; the check is not locked, so concurrent
        /// first calls may each parse the command line.
        /// </summary>
        static CommandLineInstance singleInstance;

        /// <summary>
        /// Gets the single instance of the command line.
        /// This will parse the entire command line the first time you call it.
        /// </summary>
        public static CommandLineInstance SingleInstance
        {
            get
            {
                if (singleInstance == null)
                {
                    singleInstance = new CommandLineInstance();
                }

                return singleInstance;
            }
        }

        /// <summary>
        /// Create an instance of CommandLine by specifying a list of key-value pairs.
        /// Note that keys are NOT case-sensitive; internally they are all represented as uppercase strings.
        /// </summary>
        /// <param name="keyValuePairs">An array of strings containing key-value pairs. e.g. [key1] [value1] [key2] [value2]. A missing
        /// last value or a null value is stored as null.</param>
        /// <returns></returns>
        public static CommandLineInstance CreateInstance(params object[] keyValuePairs)
        {
            // Builds a separate instance that never reads Environment.CommandLine and is not
            // stored as the single instance.
            CommandLineInstance newInstance = new CommandLineInstance(true);

            // Pairs are read two at a time, so with an odd count the last key gets a null value.
            for (int i = 0; i < keyValuePairs.Length; i += 2)
            {
                // A null key throws here. Both keys and values are trimmed and uppercased, unlike
                // parsed command-line values, which keep their case.
                string key = keyValuePairs[i].ToString().Trim().ToUpper();
                string value = null;
                if (i + 1 != keyValuePairs.Length)
                {
                    if (keyValuePairs[i + 1] != null)
                    {
                        value = keyValuePairs[i + 1].ToString().Trim().ToUpper();
                    }
                }
                // Add throws on a duplicate key, such as "a" and " A ".
                newInstance.CommandInput.Add(key, value);
            }
            return newInstance;
        }

        public static string GetValue(string key)
        {
            return SingleInstance.GetValue(key);
        }


        public static bool Contains(string key)
        {
            return SingleInstance.Contains(key);
        }

        public static int GetIntValue(string key)
        {
            return SingleInstance.GetIntValue(key);
        }

        public static bool HasWindowHandle()
        {
            return SingleInstance.HasWindowHandle();
        }

        public static IWin32Window GetParentWindow()
        {
            return SingleInstance.GetParentWindow();
        }
    }
}
