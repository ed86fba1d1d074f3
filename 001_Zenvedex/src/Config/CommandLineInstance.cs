/*
 * Parses the process command line into a dictionary of upper-cased switch names and their raw
 * values, and answers lookups against it. The parameterless constructor strips a quoted program
 * path, turns line breaks into spaces, then matches CommandLineRegex repeatedly. The bool
 * constructor starts with an empty dictionary that callers fill. Every lookup upper-cases its key
 * so that it matches the stored keys.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zenvedex.UI.Tools;

namespace Zenvedex.Config
{
    /// <summary>
    /// Provides access to a command line objects
    /// </summary>
    public class CommandLineInstance
    {
        internal CommandLineInstance()
        {
            string cmdLine = Environment.CommandLine;
            //Remove the app name and any previous quotes
            if (cmdLine.StartsWith("\""))
            {
                // The second quote closes the quoted program path, and only the text after it is
                // parsed.
                int index = cmdLine.IndexOf("\"", 1);
                cmdLine = cmdLine.Substring(index + 1);
            }
            //Remove newlines
            cmdLine = cmdLine.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');

            Regex reg = new Regex(CommandLineRegex, RegexOptions.IgnoreCase);
            Match match = reg.Match(cmdLine);
            if (CommandInput == null)
            {
                CommandInput = new SerializableDictionary<string, string>();
            }
            while (match.Success)
            {
                // Keys are stored upper-case, so "/wndhandle=5" and "-WndHandle 5" both land under
                // "WNDHANDLE".
                string key = match.Groups[1].Value.ToUpper();
                string value = match.Groups[2].Value;
                // A repeated switch does not throw: the later value replaces the earlier one.
                if (!CommandInput.ContainsKey(key))
                {
                    CommandInput.Add(key, value);
                }
                else
                {
                    CommandInput[key] = value;
                }
                match = match.NextMatch();
            }
        }

        /// <summary>
        /// The flag is not read; this overload only skips parsing the process command line.
        /// </summary>
        internal CommandLineInstance(bool ignoreCurrent)
        {
            commandInput = new SerializableDictionary<string, string>();

        }

        private SerializableDictionary<string, string> commandInput;
        public SerializableDictionary<string, string> CommandInput
        {
            get { return commandInput; }
            set { commandInput = value; }
        }

        public string GetValue(string key)
        {
            try
            {
                // A missing key is turned into null by catching KeyNotFoundException.
                return CommandInput[key.ToUpper()];
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        public bool Contains(string key)
        {
            return CommandInput.ContainsKey(key.ToUpper());
        }

        public int GetIntValue(string key)
        {
            try
            {
                // A missing key gives -1, but a value that is not an integer makes int.Parse throw
                // FormatException.
                return int.Parse(CommandInput[key.ToUpper()]);
            }
            catch (KeyNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Group 1 is a run of letters and group 2 is a quoted string or an alphanumeric token;
        /// quotes stay in the value, so -name "a b" stores "a b" with its quotes.
        /// </summary>
        internal const string CommandLineRegex = @"[/-]?([a-zA-Z]+)[= ]?(""[^""]+""|'[^']+'|[a-zA-Z0-9]*)";
        internal const string WndHandle = "WndHandle";
    
        public bool HasWindowHandle()
        {
            return Contains(WndHandle);
        }

        public IWin32Window GetParentWindow()
        {
            try
            {
                // The stored handle text is parsed as a long; a missing handle returns null.
                return new Win32Window(long.Parse(CommandInput[WndHandle.ToUpper()]));
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }
    }
}
