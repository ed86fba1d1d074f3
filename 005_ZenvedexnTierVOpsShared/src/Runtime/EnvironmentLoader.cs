using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace Zenvedex.nTier.VOps.Shared.Runtime
{
    /// <summary>
    /// Loads the application's libraries from the shared, client and server folders. It keeps state
    /// in static fields, so it works once per AppDomain.
    /// </summary>
    public static class EnvironmentLoader
    {
        private const string ParentFolder = "..";
        private const string ServerDirectory = "Server";
        private const string ClientDirectory = "Client";
        private const string SharedDirectory = "Shared";

        /// <summary>
        /// This value and LogFileName are not read anywhere in the loader, because Log does nothing
        /// with its message.
        /// </summary>
        private const int MaxLogFileSizeBytes = 1000000; // 1MB

        private const string LogFileName = "EnvironmentLoaderLog.txt";

        /// <summary>
        /// Stays null until LoadAllAssemblies or GetRootDirectoryPath sets it. All the folder
        /// helpers build their paths from this value.
        /// </summary>
        private static String CurrentFolder;

        /// <summary>
        /// Predefined constant values for some assemblies that we know will be
        /// used in an application
        /// </summary>
        public static class Assemblies
        {
            /// <summary>
            /// Names are compared in upper case, because every lookup calls ToUpper first. A new
            /// constant added here has to be written in capitals or the switch in LoadAssembly will
            /// never match it.
            /// </summary>
            public const String AssemblyNamePrefix = "ZENVEDEX.NTIER.";
            public const String FrameworkShared = "ZENVEDEX.NTIER.FRAMEWORK.SHARED.DLL";
            public const String FrameworkClient = "ZENVEDEX.NTIER.FRAMEWORK.CLIENT.DLL";
            public const String FrameworkClientUI = "ZENVEDEX.NTIER.FRAMEWORK.CLIENT.UI.DLL";
            public const String FrameworkServer = "ZENVEDEX.NTIER.FRAMEWORK.SERVER.DLL";
            public const String VOpsShared = "ZENVEDEX.NTIER.VOPS.SHARED.DLL";
            public const String VOpsClient = "ZENVEDEX.NTIER.VOPS.CLIENT.DLL";
            public const String VOpsServer = "ZENVEDEX.NTIER.VOPS.SERVER.DLL";
        }

        /// <summary>
        /// Some assemblies can have specific types.
        /// We establish constants for these types so we dont repeat the strings
        /// every where in the code.
        /// The string values must match the file lower case name 
        /// </summary>
        public static class AssemblyTypes
        {
            /// <summary>
            /// These are matched as substrings of the upper-cased file name, so any name that
            /// merely contains "DTO", "CLIENT" or "SERVICE" is sorted by them. DTO is tested first.
            /// </summary>
            public const String Client = "CLIENT";
            public const String Service = "SERVICE";
            public const String DTO = "DTO";
        }

        public static class Directories
        {
            public const String ServerDirectory = "Server";
            public const String ClientDirectory = "Client";
            public const String SharedDirectory = "Shared";
        }

        /// <summary>
        /// The Host assembly for this environment
        /// Either the exe file client or a web service server
        /// </summary>
        private static Assembly hostAssembly;

        /// <summary>
        /// List of loaded assemblies
        /// </summary>
        private static List<Assembly> assemblies;

        /// <summary>
        /// Static constructor only initializes some datatypes
        /// </summary>
        static EnvironmentLoader()
        {
            CurrentFolder = null;
            // A List is used with no locking, so loading and resolving while other threads touch
            // it is not coordinated here.
            assemblies = new List<Assembly>();
        }

        /// <summary>
        /// Main static method that loads all assemblies it finds in the 
        /// directory dll files. It expects to find directories, client, server, shared
        /// that contain dlls specifics to client, server and shared modules.
        /// The domain solution may only reside on the client or only in the server
        /// or may reside in all tree contexts.
        /// 
        /// If this routine is executed multiple times, only in the first 
        /// execution will have any effect.
        /// </summary>
        /// <param name="hostAsm"></param>
        public static void LoadAllAssemblies(Assembly hostAsm)
        {

            Log("Loading all assemblies with host assembly: " + hostAsm.FullName);
            // Because a second call returns here, the host assembly and the folder layout are
            // fixed by whichever call comes first. Note that hostAsm.FullName is read before this
            // check, so a null argument throws even on a repeat call.
            if (hostAssembly != null)
            {
                Log("WARNING: All assemblies have previously been loaded. Quiting.");
                return;
            }

            //-- Save the host assembly
            hostAssembly = hostAsm;

            //-- Get host folder, initially is the folder name where this application lives
            // During development on windows is  a bin/debug or bin/release directory.
            // Later the user may move all files to its desired location.
            // Also during development you may point the output folder directory 
            // to the same location as the release windows program or WCF
            CurrentFolder = GetExeFolderPath(hostAsm);

            Log("Host assembly folder path:" + CurrentFolder);

            //-- Listen for the Resolve event raised by the App Domain when it 
            // cannot locate an assembly reference
            AppDomain.CurrentDomain.AssemblyResolve +=
                new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            List<String> dllsFromAllPossibleFolders = new List<string>();

            // We can also preload shared dlls and include in list.
            GetRootDirectoryPath();

            string[] sharedDlls = null;
            string[] sharedExes = null;

            //-- Preload some known domain and framework dlls 
            dllsFromAllPossibleFolders.Add(Assemblies.FrameworkShared);
            dllsFromAllPossibleFolders.Add(Assemblies.FrameworkServer);
            dllsFromAllPossibleFolders.Add(Assemblies.FrameworkClientUI);
            dllsFromAllPossibleFolders.Add(Assemblies.FrameworkClient);


            // Preload VOps dlls
            dllsFromAllPossibleFolders.Add(Assemblies.VOpsShared);
            dllsFromAllPossibleFolders.Add(Assemblies.VOpsServer);
            dllsFromAllPossibleFolders.Add(Assemblies.VOpsClient);

            // Preload share dlls and exes
            sharedDlls = Directory.GetFiles(GetSharedDirectoryPath(), "*.dll", SearchOption.AllDirectories);
            sharedExes = Directory.GetFiles(GetSharedDirectoryPath(), "*.exe", SearchOption.AllDirectories);

            foreach (string dllFile in sharedDlls)
            {
                // The list holds full paths together with bare constant names, so Contains only
                // removes exact path duplicates. The same file name found in two folders still
                // appears twice.
                if (!dllsFromAllPossibleFolders.Contains(dllFile))
                {
                    dllsFromAllPossibleFolders.Add(dllFile);
                }
            }

            foreach (string exeFile in sharedExes)
            {
                if (!dllsFromAllPossibleFolders.Contains(exeFile))
                {
                    dllsFromAllPossibleFolders.Add(exeFile);
                }
            }


            //-- Preload client dlls
            sharedDlls = Directory.GetFiles(GetClientDirectoryPath(), "*.dll", SearchOption.AllDirectories);
            sharedExes = Directory.GetFiles(GetClientDirectoryPath(), "*.exe", SearchOption.AllDirectories);

            foreach (string dllFile in sharedDlls)
            {
                if (!dllsFromAllPossibleFolders.Contains(dllFile))
                {
                    dllsFromAllPossibleFolders.Add(dllFile);
                }
            }

            foreach (string exeFile in sharedExes)
            {
                if (!dllsFromAllPossibleFolders.Contains(exeFile))
                {
                    dllsFromAllPossibleFolders.Add(exeFile);
                }
            }


            //-- Preload server dlls
            sharedDlls = Directory.Exists(GetServerDirectoryPath()) ? Directory.GetFiles(GetServerDirectoryPath(), "*.dll", SearchOption.AllDirectories) : new string[0];
            sharedExes = Directory.Exists(GetServerDirectoryPath()) ? Directory.GetFiles(GetServerDirectoryPath(), "*.exe", SearchOption.AllDirectories) : new string[0];

            foreach (string dllFile in sharedDlls)
            {
                if (!dllsFromAllPossibleFolders.Contains(dllFile))
                {
                    dllsFromAllPossibleFolders.Add(dllFile);
                }
            }

            foreach (string exeFile in sharedExes)
            {
                if (!dllsFromAllPossibleFolders.Contains(exeFile))
                {
                    dllsFromAllPossibleFolders.Add(exeFile);
                }
            }

            // The sort is ordinal and puts the bare constant names and the full paths into one
            // order. Only the file name is used after this point.
            dllsFromAllPossibleFolders.Sort();
            
            foreach (String fpath in dllsFromAllPossibleFolders)
            {
                Log("********************************************************");
                Log("PATH:" + fpath);

                FileInfo fileInfo = new FileInfo(fpath);

                // Only the upper-cased file name is passed on. PreLoadAssembly then looks in the
                // host folder first, whatever folder the file was found in.
                string dllName = fileInfo.Name.ToUpper();
                
                PreLoadAssembly(dllName);
            }
        }

        /// <summary>
        /// Gets the folder path for the exe that hosts this application.
        /// </summary>
        /// <param name="exeAssembly">The executable assembly for the host application.</param>
        /// <returns></returns>
        private static String GetExeFolderPath(Assembly exeAssembly)
        {
            String output = "";

            Uri location = new Uri(exeAssembly.CodeBase);
            output = Path.GetDirectoryName(location.LocalPath);

            return output;
        }

        /// <summary>
        /// Automaticaly fired method the Application Domain raises when
        /// it cannot find a required Assembly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            //-- Get name without version info
            String assemblyFileName = args.Name.Split(',')[0].ToUpper();

            //-- Wait! did we resolve this reference already?
            IEnumerable<Assembly> lookupResult =
                assemblies.Where(x => x.FullName.ToUpper().Split(',')[0].Equals(assemblyFileName));

            // If nothing is found yet, the file is searched for on disk. A null return lets the
            // runtime raise its own load failure.
            if (lookupResult.Count() == 0)
            {
                Log("WARNING: Assembly has not been pre-loaded, trying to locatate:" + assemblyFileName);
                Assembly foundAssembly = LoadAssembly(assemblyFileName + ".DLL");
                if (foundAssembly != null)
                {
                    assemblies.Add(foundAssembly);
                }
                else
                {
                    Log("ERROR: Could not load:" + args.Name);
                }
                return foundAssembly;
            }

            // When there are duplicates, each one is logged, but the first one in load order is
            // still returned.
            if (lookupResult.Count() > 1)
            {
                foreach (Assembly asm in lookupResult)
                {
                    Log("ERROR: Found more than one: " + asm.FullName);
                }
            }
            return lookupResult.ElementAt(0);
        }

        /// <summary>
        /// Pre load the assembly passed fiel name (must be capital)
        /// </summary>
        /// <param name="assemblyName"></param>
        private static void PreLoadAssembly(String assemblyName)
        {
            // The file is looked up in the host folder first. The folder search in LoadAssembly is
            // used only when it is not there.
            String absolutePath = Path.Combine(CurrentFolder, assemblyName);

            Log("Pre-Loading Assembly: " + assemblyName);

            if (!File.Exists(absolutePath))
            {

                Assembly assem = LoadAssembly(assemblyName);

                // Contains compares Assembly instances, so loading the same file twice normally
                // returns the same instance, and the duplicate is skipped with a warning.
                if (assem != null && !assemblies.Contains(assem))
                {
                    assemblies.Add(assem);
                }

                else if (assem != null && assemblies.Contains(assem))
                {
                    Log("WARNING: Assembly has ben pre-laoded previously:" + assemblyName);
                }
                else
                {
                    Log("ERROR: Assembly Load Failed:" + assemblyName);
                }

                return;
            }

            Log("Using Local File:" + absolutePath);

            Assembly asmb = null;

            try
            {
                Log("Loading from network drive");
                // This uses the Evidence overload of LoadFrom. A failure is only logged, so one
                // bad file does not stop the rest of the preloading.
                asmb = Assembly.LoadFrom(absolutePath, AppDomain.CurrentDomain.Evidence);

            }
            catch (Exception ex)
            {
                Log("WARING:" + ex.GetBaseException().Message);
                // If the assembly cannot be load
            }

            if (asmb != null)
            {
                if (!assemblies.Contains(asmb))
                {
                    assemblies.Add(asmb);
                }
            }
            else
            {
                Log("Could not load local file:" + absolutePath);
            }
        }

        private static Assembly LoadAssembly(String dllName)
        {
            Log("Load Assembly:" + dllName);
            List<String> listOfFolders = new List<string>();

            //-- Extract domain name
            string appName = ExtractApplicationName(dllName);

            Log("Application Name Extracted:" + appName);
            
            //-- Locate files on proper folders
            switch (dllName)
            {
                case Assemblies.FrameworkClient:
                case EnvironmentLoader.Assemblies.VOpsClient:
                case EnvironmentLoader.Assemblies.FrameworkClientUI:
                     listOfFolders.Add(EnvironmentLoader.GetClientDirectoryPath());
                    break;
                case Assemblies.FrameworkShared:
                case EnvironmentLoader.Assemblies.VOpsShared:
                    listOfFolders.Add(EnvironmentLoader.GetSharedDirectoryPath());
                    break;
                case EnvironmentLoader.Assemblies.VOpsServer:
                case Assemblies.FrameworkServer:
                    listOfFolders.Add(EnvironmentLoader.GetServerDirectoryPath());
                    break;
                default:
                    // The literal is upper-cased before the comparison, because dllName always
                    // arrives in upper case.
                    if (dllName.Equals("Zenvedex.nTier.Process.Client.Shared.dll".ToUpper()))
                    {
                        listOfFolders.Add(EnvironmentLoader.GetSharedDirectoryPath());
                    }
                    else
                    {
                        if (dllName.Contains(EnvironmentLoader.AssemblyTypes.DTO))
                        {
                            // A DTO may live on either side, so the client folder is tried first
                            // and then the server folder. The first one that loads wins.
                            listOfFolders.Add(Path.Combine(EnvironmentLoader.GetClientDirectoryPath(), appName));
                            listOfFolders.Add(Path.Combine(EnvironmentLoader.GetServerDirectoryPath(), appName));
                        }
                        else if (dllName.Contains(EnvironmentLoader.AssemblyTypes.Client))
                        {
                            listOfFolders.Add(Path.Combine(EnvironmentLoader.GetClientDirectoryPath(), appName));
                        }
                        else if (dllName.Contains(EnvironmentLoader.AssemblyTypes.Service))
                        {
                            listOfFolders.Add(Path.Combine(EnvironmentLoader.GetServerDirectoryPath(), appName));
                        }
                        else
                        {
                            listOfFolders.Add(GetSharedDirectoryPath());
                         
                        }
                    }
                    break;
                    
                    
            }

            Assembly theAssembly = null;

            foreach (string folder in listOfFolders)
            {
                string dllPath = Path.Combine(folder, dllName);
                if (File.Exists(dllPath))
                {
                    try
                    {
                        Assembly asm = null;

                        Log("Loading from network drive");
                        asm = Assembly.LoadFrom(dllPath, AppDomain.CurrentDomain.Evidence);

                        theAssembly = asm;

                        Log("OK:" + dllPath);
                        // The search stops at the first folder that loads successfully, so the
                        // order of the folders gives priority.
                        break;

                    }
                    catch (Exception ex)
                    {
                        Log("WARNING: " + ex.Message + " " + dllPath);
                    }
                }
                else
                {
                    Log("WARNING File Not found:" + dllPath);
                }
            }

            if (theAssembly == null)
            {
                Log("ERROR assembly not found:" + dllName);
            }


            return theAssembly;
        }

        /// <summary>
        /// gets the application name from the assembly name
        /// Remove the first part: Zenvedex.nTier
        /// Remove the last segment : Client, Service, DTO
        /// </summary>
        /// <param name="asmName"></param>
        /// <returns></returns>
        public static string ExtractApplicationName(String asmName)
        {
            // This cuts off the last four characters, assuming a ".DLL" or ".EXE" extension. A
            // name shorter than four characters throws.
            asmName = asmName.Substring(0, asmName.Length - 4);
            asmName = asmName.ToUpper();
            Log("Getting application name from:" + asmName);
            String appName = null;
            if (asmName.Contains(EnvironmentLoader.Assemblies.AssemblyNamePrefix))
            {
                //-- Extract the domain name. (E.g Inventory, Sales)

                int lastDotIdx = asmName.LastIndexOf(".");

                Log("Last dot Index:" + lastDotIdx);
                // Example: "ZENVEDEX.NTIER.SALES.CLIENT" has its last dot at 20 and a prefix
                // length of 15, giving idx 5 and the name "SALES". For "ZENVEDEX.NTIER.CLIENT" the
                // idx is -1, so the whole name is used.
                int idx = lastDotIdx - EnvironmentLoader.Assemblies.AssemblyNamePrefix.Length;

                if (idx <= 0)
                {
                    // the domain has no dots in domain library assemblies.
                    appName = asmName;
                }
                else
                {
                    // Substring takes the length idx starting right after the prefix, so
                    // everything between the prefix and the last dot is returned, inner dots
                    // included.
                    appName = asmName.Substring(EnvironmentLoader.Assemblies.AssemblyNamePrefix.Length, idx);
                }
            }
            else
            {
                // this is the case of files that did not originate from zenvedex.
                // e.g. telerik files, crystal report files, apache files, etc.
                appName = asmName;
            }

            return appName;
        }

        /// <summary>
        /// Remember that the client installer point to the same directory
        /// as the development environment, this means that the program executable client
        /// is located inside a bin/Release folder directory or bin/Debug directory under the
        /// development environment.
        /// However when the application gets installed on a client
        /// machine then the executable client is located on the client folder
        /// So actually the root folder is two directories up.
        /// </summary>
        /// <returns></returns>
        public static String GetRootDirectoryPath()
        {
            // Null is replaced with an empty string so that the Path.Combine calls below do not
            // throw. An empty CurrentFolder then gives paths relative to the working directory.
            if (CurrentFolder == null)
            {
                CurrentFolder = String.Empty;
            }
            //-- The Development Enviroment uses the bin/Release or bin/Debug
            // as the executables' folder
            if (System.Diagnostics.Debugger.IsAttached)
            {
                return CurrentFolder;
            }

            // Application Installation Folder
            string rootFolder = Path.Combine(Path.Combine(CurrentFolder, ParentFolder), ParentFolder);
            
            return rootFolder;
        }

        public static String GetClientDirectoryPath()
        {
            string rootFolder = GetRootDirectoryPath();
            //-- The Development Enviroment uses the bin/Release or bin/Debug 
            // as the executables' folder, thats why client is the same folder.
            string clientFolder = "";
            // Under a debugger, the client, server and shared folders all point to the host folder
            // itself.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                clientFolder = CurrentFolder;
            }
            else
            {
                clientFolder = Path.Combine(rootFolder, ClientDirectory);
            }

            return clientFolder;
        }

        public static String GetServerDirectoryPath()
        {
            string rootFolder = GetRootDirectoryPath();
            //-- The Development Enviroment uses the bin/Release or bin/Debug 
            // as the executables' folder, thats why client is the same folder.
            string serverFolder = "";
            if (System.Diagnostics.Debugger.IsAttached)
            {
                serverFolder = CurrentFolder;
            }
            else
            {
                serverFolder = Path.Combine(rootFolder, ServerDirectory);
            }
            return serverFolder;
        }

        public static String GetSharedDirectoryPath()
        {
            string rootFolder = GetRootDirectoryPath();
            //-- The Development Enviroment uses the bin/Release or bin/Debug 
            // as the executables' folder, thats why client is the same folder.
            string sharedFolder = "";
            if (System.Diagnostics.Debugger.IsAttached)
            {
                sharedFolder = CurrentFolder;
            }
            else
            {
                sharedFolder = Path.Combine(rootFolder, SharedDirectory);
            }
            return sharedFolder;
        }

        /// <summary>
        /// Special log function for the loader.
        /// Messages passed to it are currently discarded.
        /// </summary>
        /// <param name="msg"></param>
        public static void Log(String msg)
        {
        }

    }
}
