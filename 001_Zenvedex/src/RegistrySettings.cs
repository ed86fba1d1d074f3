/*
 * Reads and writes the product's machine-wide registry settings: install and reporter paths, an
 * update reapply flag and a logon security mode, plus App Paths and type library entries that
 * point into the install folder. All members are static and the constructor is private. Reads fall
 * back to a default program folder, or to false, when the key or value is absent. Each property
 * and method first narrows code access to, or demands, registry permission on the key it touches.
 */
using System;
using System.Security.Permissions;
using Microsoft.Win32;
using System.IO;

namespace Zenvedex
{
	namespace Registry
	{

		/// <summary>
		/// Root key names that end in a backslash, so a subkey name can be appended directly.
		/// </summary>
		public class Consts
		{
			public const string HKLM_ROOT_DIR = "HKEY_LOCAL_MACHINE\\Software\\Zenvedex\\";
			public const string HKCU_ROOT_DIR = "HKEY_CURRENT_USER\\Software\\Zenvedex\\";
		}

		[Obsolete("Please note use of this class is obsolete. Must use ConfigFactory instead.")]
		public sealed class RegistrySettings
		{
			private static string installPath;
			private static string reporterPath;

			private RegistrySettings()
			{
			}

			[Obsolete("Please note use of this class is obsolete. Must use ConfigFactory instead.")]
			public static string InstallPath
			{
				get
				{
					// PermitOnly narrows this frame's code-access permissions to reading the Paths
					// key, so the registry calls below may touch nothing else.
					new RegistryPermission(RegistryPermissionAccess.Read, "HKEY_LOCAL_MACHINE\\SOFTWARE\\ZenveDex\\Paths").PermitOnly();

					RegistryKey myKeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZenveDex\\Paths");
					// A missing Paths key yields the default folder, and GetValue returns the same
					// default when the key exists but has no Install value.
					if (myKeys == null)
						return @"C:\Program Files\ZenveDex";
					return myKeys.GetValue("Install", @"C:\Program Files\ZenveDex").ToString();
				}
				set
				{
					new RegistryPermission(RegistryPermissionAccess.Write, "HKEY_LOCAL_MACHINE\\SOFTWARE\\ZenveDex\\Paths").PermitOnly();
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Paths", "Install", value);
				}
			}

			[Obsolete("Please note use of this class is obsolete. Must use ConfigFactory instead.")]
			public static string ReporterPath
			{
				get
				{
					new RegistryPermission(RegistryPermissionAccess.Read, "HKEY_LOCAL_MACHINE\\SOFTWARE\\ZenveDex\\Paths").PermitOnly();
					RegistryKey myKeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZenveDex\\Paths");
					if (myKeys == null)
						return @"C:\Program Files\ZenveDex";
					return myKeys.GetValue("Reporter", @"C:\Program Files\ZenveDex").ToString();
				}
				set
				{
					new RegistryPermission(RegistryPermissionAccess.Write, "HKEY_LOCAL_MACHINE\\SOFTWARE\\ZenveDex\\Paths").PermitOnly();
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Paths", "Reporter", value);
				}
			}

			public static bool ReapplyUpdates
			{
				get
				{
					bool retValue = false;
					new RegistryPermission(RegistryPermissionAccess.Read, "HKEY_LOCAL_MACHINE\\SOFTWARE\\ZenveDex\\Updates").PermitOnly();

					RegistryKey myKeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZenveDex\\Updates");

					if (myKeys != null)
					{
						string[] keyValueArray = myKeys.GetValueNames();
						foreach (string keyEntry in keyValueArray)
						{
							// The value is read only once its name is found case-insensitively,
							// and it is cast to int; only 1 counts as true, so 0 or 2 both give
							// false.
							if (string.Compare(keyEntry, "Reapply", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
							{
								retValue = (((int)myKeys.GetValue("Reapply", false))==1);
								break;
							}
						}
					}

					return retValue;
				}
				set
				{
					// Unlike PermitOnly above, Demand checks that every caller on the stack holds
					// full access to the Updates key and throws otherwise.
					new RegistryPermission(RegistryPermissionAccess.AllAccess, "HKEY_LOCAL_MACHINE\\SOFTWARE\\ZenveDex\\Updates").Demand();

					RegistryKey myKeys = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\ZenveDex\\Updates");
					// The bool is stored as a DWord, and true becomes 1, which is what the getter
					// tests for.
					myKeys.SetValue("Reapply", value,RegistryValueKind.DWord);
				}
			}
			public static void SetApplicationPath(string subpath, string application)
			{
				string installPath = InstallPath + "\\";

				new RegistryPermission(RegistryPermissionAccess.AllAccess, "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\").Demand();

				// With no subpath, the App Paths default value is the executable directly under
				// the install folder; otherwise it sits under that subfolder, so subpath Bin and
				// App.exe give the install folder's Bin\App.exe.
				if (string.IsNullOrEmpty(subpath))
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + application, "", Path.Combine(installPath, application), RegistryValueKind.String);
				else
					Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + application, "", Path.Combine(Path.Combine(installPath, subpath), application), RegistryValueKind.String);
				// The named Path value is always the DLL subfolder of the install folder, whatever
				// the subpath.
				Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + application, "Path", Path.Combine(installPath, "DLL"), RegistryValueKind.String);
			}

			public static void SetSecurityMode(Database.Tools.ApplicationRoles.SecurityMode securityMode)
			{
				new RegistryPermission(RegistryPermissionAccess.AllAccess, "HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Logon").Demand();
				// The enum is stored as its number in a DWord; any value outside the three cases
				// below is written but not logged.
				Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Logon", "EnhancedSecurity", securityMode, RegistryValueKind.DWord);
				switch (securityMode)
				{
					case Zenvedex.Database.Tools.ApplicationRoles.SecurityMode.Normal:
						Logging.LoggerFactory.Instance.CreateLogger().Log(typeof(RegistrySettings).Name, "HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Logon set for normal security", Logging.LogType.Debug);
						break;
					case Zenvedex.Database.Tools.ApplicationRoles.SecurityMode.ApplicationRole:
						Logging.LoggerFactory.Instance.CreateLogger().Log(typeof(RegistrySettings).Name, "HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Logon set for application role security", Logging.LogType.Debug);
						break;
					case Zenvedex.Database.Tools.ApplicationRoles.SecurityMode.ExecuteAs:
						Logging.LoggerFactory.Instance.CreateLogger().Log(typeof(RegistrySettings).Name, "HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Logon set for EXECUTE AS", Logging.LogType.Debug);
						break;
				}
			}

			public static void RegisterDeltaTypeLib()
			{
				new RegistryPermission(RegistryPermissionAccess.AllAccess, "HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\TypeLib\\{CF5AA621-E39C-11D3-9C08-005004ED03FE}\\0.7\\0\\Win32").Demand();

				// The type library's Win32 entry is set to a path under the install folder's Delta
				// subfolder.
				Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\TypeLib\\{CF5AA621-E39C-11D3-9C08-005004ED03FE}\\0.7\\0\\Win32", "", Path.Combine(InstallPath, "Delta\\Delta.exe\\2"), RegistryValueKind.String);

			}
		}
	}
}
