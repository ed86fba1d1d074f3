/*
 * Starts external executables with a command line built from an optional owner window handle and
 * name/value option pairs. Each launch holds a shared lock, raises BeforeApplicationStart so
 * handlers can rewrite the command line or cancel, then starts the process and records its event
 * args by process id. When the process exits, the exit handler takes the same lock, raises
 * AfterApplicationExit with the recorded args and removes the entry.
 */
namespace Zenvedex.nTier.VOps.Client.Runtime {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Windows.Forms;

	using Zenvedex;
        
	public static class ExternalApplicationLauncher {
		#region Static Methods
		
		/// <summary>
		/// Guards the launch sequence and ArgHash together, because the Exited handler can run on
		/// another thread while a launch is in progress.
		/// </summary>
		static object lockApplicationStarting = new object();
		public class ApplicationLaunchException : Zenvedex.nTier.Framework.Shared.ExceptionBase {
			public ApplicationLaunchEventArgs Args { get; set; }

			public ApplicationLaunchException(ApplicationLaunchEventArgs args) : base() { Args = args; }
			public ApplicationLaunchException(string msg, ApplicationLaunchEventArgs args) : base(msg) { Args = args; }
			public ApplicationLaunchException(string msg, ApplicationLaunchEventArgs args, Exception innerException) : base(msg, innerException) { Args = args; }
		}
		public delegate void ApplicationLaunchDelegate(object sender, ApplicationLaunchEventArgs e);
		public static event ApplicationLaunchDelegate BeforeApplicationStart;
		public static event ApplicationLaunchDelegate AfterApplicationExit;
		public class ApplicationLaunchEventArgs : System.ComponentModel.CancelEventArgs {
			public string ApplicationPath { get; private set; }
			public string CommandLine { get; set; }
			public ApplicationLaunchEventArgs(string appPath, string cmdLine) {
				this.ApplicationPath = appPath;
				this.CommandLine = cmdLine;
				this.Cancel = false;
			}
		}
		/// <summary>
		/// Holds an entry for each process from a successful Start until its exit handler runs.
		/// </summary>
		private static Dictionary<int, ApplicationLaunchEventArgs> ArgHash = new Dictionary<int,ApplicationLaunchEventArgs>();
		private static void LaunchApplication(IWin32Window owner, string exeFileAndPath, params object[] commandLineArgs) {
			lock(lockApplicationStarting) {
				string cmdLine = "";
				if(owner != null) {
					cmdLine = String.Format("-WndHandle {0} ", owner.Handle);
				}
				if (Zenvedex.Database.Logon.Logon.Established) cmdLine = String.Format("{0}-DSN {1} -u {2} -p {3} ",cmdLine,Zenvedex.Database.Logon.Logon.Datasource,Zenvedex.Database.Logon.Logon.SystemUsername,Zenvedex.Database.Logon.Logon.SystemPassword);

				// null command line argument values are skipped
				bool isOptionName = true;  // evens are option names, odds are option values
				// Arguments are read as name/value pairs, e.g. ("Mode", 3, "File", "C:\a b") gives
				// ` -Mode 3 -File "C:\a b"`. A null or empty value adds nothing but still flips
				// the toggle, so the next argument is still read as a name.
				foreach (object param in commandLineArgs) {
					if (isOptionName) {
						cmdLine = string.Format("{0} -{1}", cmdLine, param);
					}
					else if (param != null && !string.IsNullOrEmpty(param.ToString())) {

                        if (param is int || param is decimal || param is long || param is byte || param is short || param is float || param is double) {
                            cmdLine = string.Format("{0} {1}", cmdLine, param);
                        }
                        else {
                            // Embedded quotes become \" so the value stays a single argument.
                            cmdLine = string.Format("{0} \"{1}\"", cmdLine, param.ToString().Replace("\"", "\\\""));  // wrap a string value in quotes in case it contains spaces (common in file paths)
                        }
                    }

					// evens are option names, odds are option values
					isOptionName = !isOptionName;
				}

				String exePath = exeFileAndPath;
				ApplicationLaunchEventArgs args = new ApplicationLaunchEventArgs(exePath, cmdLine);

				Process appProc = new Process();
				if (BeforeApplicationStart != null)
					BeforeApplicationStart(appProc, args);

				// The start info is built after the event fires, so a handler's change to
				// CommandLine takes effect here.
				appProc.StartInfo = new ProcessStartInfo(exePath, args.CommandLine);
				appProc.StartInfo.UseShellExecute = false;
				// A cancelled launch starts nothing, records nothing and throws nothing.
				if (!args.Cancel) {
					appProc.EnableRaisingEvents = true;
					appProc.Exited += new EventHandler(appProc_Exited);
					if (appProc.Start() == true) {
						// Exited is hooked before Start, but this lock is held until after Add, so
						// an early exit waits here until its entry exists.
						ArgHash.Add(appProc.Id, args);
					}
					else {
						throw new ApplicationLaunchException("Application not started!", args);
					}
				}
			}
		}

		private static void appProc_Exited(object sender, EventArgs e) {
			lock (lockApplicationStarting) {
				if (AfterApplicationExit != null)
					AfterApplicationExit(sender, ArgHash[(sender as Process).Id]);
				ArgHash.Remove((sender as Process).Id);
			}
		}
		public static void LaunchVE(IWin32Window parent, params object[] commandLineArgs) {
			LaunchApplication(parent,
				String.Format("{0}\\VA\\VA32.EXE", Registry.RegistrySettings.InstallPath)
				, commandLineArgs
			);
		}
		public static void LaunchHeadfixtureEditDialog(IWin32Window parent, params object[] cmdLine) {
			LaunchApplication(parent, String.Format("{0}\\bin\\HeadFixtureEditDialog.EXE", Registry.RegistrySettings.InstallPath),cmdLine);
		}
		#endregion
	}
}
