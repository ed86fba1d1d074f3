using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.UI.Tools;
using Win32Window = Zenvedex.UI.Tools.Win32Window;

namespace Zenvedex.nTier.VOps.Client.Config {
  /// <summary>
  /// This singleton is responsible for analyzing the command line at the time of the application instantiation, and
  /// parsing it into key/value pairs so as to simplify retrieval from a command line input.
  /// </summary>
  public class CommandLineManager {

    #region Creation

    static CommandLineManager() {
    }

    #endregion

    #region Singleton
    /// <summary>
    /// Lazily created on first use, with no locking. Two threads racing at first use could each
    /// build an instance.
    /// </summary>
    private static CommandLineInstance singleInstance;

    public static CommandLineInstance SingleInstance {
      get {
        if (singleInstance == null) {
          singleInstance = new CommandLineInstance();
        }
        return singleInstance;
      }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Creates the instance.
    /// </summary>
    /// <param name="keyValuePairs">The key value pairs.</param>
    public static CommandLineInstance CreateInstance(params object[] keyValuePairs) {
      // This instance ignores the real command line and holds only the given pairs.
      CommandLineInstance instance = new CommandLineInstance(true);
      for (int i = 0; i < keyValuePairs.Length; i += 2) {
        // Keys go to upper case. A key that is already present makes Add throw.
        string key = (keyValuePairs[i]).ToString().Trim().ToUpper();
        string value = null;
        // An odd trailing key or a null value is stored with a null value. Values are upper-cased
        // too, unlike those parsed from the command line.
        if ((i + 1) != keyValuePairs.Length && keyValuePairs[i + 1] != null) {
          value = keyValuePairs[i + 1].ToString().Trim().ToUpper();
        }
        instance.CommandInput.Add(key, value);
      }
      return instance;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the specified value using a key.
    /// </summary>
    public static string GetValue(string key) {
      return SingleInstance.GetValue(key);
    }

    /// <summary>
    /// Determines whether the given key exists in the command line dictionary.
    /// </summary>
    public static bool Contains(string key) {
      return SingleInstance.Contains(key);
    }

    /// <summary>
    /// Gets the value converted to an integer.
    /// </summary>
    /// <returns>Negative one if no matching key or invalid integer at the location indicated key (integers supported only).</returns>
    public static int GetIntValue(string key) {
      return SingleInstance.GetIntValue(key);
    }

    /// <summary>
    /// Determines whether a window handle has been submitted.
    /// </summary>
    /// <returns>true if a window handle has been submitted</returns>
    public static bool HasWindowHandle() {
      return SingleInstance.HasWindowHandle();
    }

    /// <summary>
    /// Gets the parent window.
    /// </summary>
    /// <returns>null if there is no parent window</returns>
    public static IWin32Window GetParentWindow() {
      return SingleInstance.GetParentWindow();
    }
    #endregion

  }

  public class CommandLineInstance {

    #region Creation

    internal CommandLineInstance() {
      string cl = Environment.CommandLine;
      // Drops the quoted executable path, so for "C:\a b\app.exe" /x 1 parsing starts at " /x 1".
      // An unquoted path stays in and is matched like any other token.
      if (cl.StartsWith("\"")) {
        int index = cl.IndexOf("\"", 1);
        cl = cl.Substring(index + 1);
      }
      // Line breaks become spaces so the pattern reads the line as one run of tokens.
      cl = cl.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
      Regex validator = new Regex(CommandLineRegex, RegexOptions.IgnoreCase);
      Match match = validator.Match(cl);
      if (CommandInput == null) {
        CommandInput = new SerializableDictionary<string, string>();
      }
      while (match.Success) {
        string key = (match.Groups[1]).Value.ToUpper();
        // Quoted values keep their surrounding quotes and their case. Only keys are upper-cased.
        string value = match.Groups[2].Value;
        // On a duplicate key the last occurrence wins.
        if (!CommandInput.ContainsKey(key)) {
          CommandInput.Add(key, value);
        }
        else {
          CommandInput[key] = value;
        }
        match = match.NextMatch();
      }
    }

    internal CommandLineInstance(bool ignoreCurrent) {
      commandInput = new SerializableDictionary<string, string>();
    }

    #endregion

    #region Fields

    /// <summary>
    /// Optional / or - prefix, letters for the key, an optional = or space, then a double-quoted,
    /// single-quoted or alphanumeric value, which can be empty. For example -WndHandle=1234 gives
    /// key WNDHANDLE and value 1234.
    /// </summary>
    internal const string CommandLineRegex = @"[/-]?([a-zA-Z]+)[= ]?(""[^""]+""|'[^']+'|[a-zA-Z0-9]*)";
    internal const string WndHandle = "WndHandle";

    #endregion

    #region Properties

    private SerializableDictionary<string, string> commandInput;

    public SerializableDictionary<string, string> CommandInput {
      get {
        return commandInput;
      }
      set {
        commandInput = value;
      }
    }

    public string GetValue(string key) {
      try {
        // Lookups upper-case the key to match how keys are stored, so lookups ignore case. A
        // missing key returns null.
        return CommandInput[key.ToUpper()];
      }
      catch (System.Collections.Generic.KeyNotFoundException) {
        return null;
      }
    }

    public bool Contains(string key) {
      return CommandInput.ContainsKey(key.ToUpper());
    }

    public int GetIntValue(string key) {
      try {
        // A missing key or a value that is not an integer gives -1, so a real -1 cannot be told
        // apart. An overflowing value still throws OverflowException.
        return Int32.Parse(CommandInput[key.ToUpper()]);
      }
      catch (System.Collections.Generic.KeyNotFoundException) {
        return -1;
      }
      catch (FormatException) {
        return -1;
      }
    }

    public bool HasWindowHandle() {
      return Contains(WndHandle);
    }

    public IWin32Window GetParentWindow() {
      try {
        // Only a missing key gives null. A handle that is empty, non-numeric or quoted throws
        // FormatException from Int64.Parse.
        return new Win32Window(Int64.Parse(CommandInput[WndHandle.ToUpper()]));
      }
      catch (System.Collections.Generic.KeyNotFoundException) {
        return null;
      }
    }
    #endregion

  }
}
