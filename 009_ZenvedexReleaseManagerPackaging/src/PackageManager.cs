/*
 * Builds and unpacks password-protected zip release packages and reads their metadata.
 * CompressPackageFiles stores each input file under its parent folder name and adds the caller's
 * metadata bytes last as PackageInfo.xml. DeCompressFiles extracts every file entry beneath one
 * folder, rejects entries that would land outside it, and expands nested .zip files in place
 * through UnZipScriptFiles. GetPackageFileFromToRelease reads PackageInfo.xml back into a
 * PackageInfo. Failures are logged through Logger rather than thrown, and are reported as false,
 * null or nothing.
 */
namespace Zenvedex.ReleaseManager.Packaging
{

    using ICSharpCode.SharpZipLib.Zip;
    using Zenvedex.ReleaseManager.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    
    public class PackageManager
    {
        /// <summary>
        /// The class has no other fields, so this shared instance carries no state between calls.
        /// </summary>
        public static readonly PackageManager Instance = new PackageManager();

        /// <summary>
        /// Returns true only if the whole archive was written; any exception is logged and gives
        /// false, possibly leaving a partial archive on disk.
        /// </summary>
        public Boolean CompressPackageFiles(String packageOutputPath, Guid PackageID, String packageName, List<String> packageInputFiles, Byte[] packageMetaData, String password)
        {
            try
            {
                if (!Directory.Exists(packageOutputPath))
                {
                    Directory.CreateDirectory(packageOutputPath);
                }
                // File.Create truncates an existing package of the same name.
                using (FileStream zipFileStream = File.Create(String.Format("{0}\\{1}", packageOutputPath, packageName)))
                using (ZipOutputStream zipOutStream = new ZipOutputStream(zipFileStream))
                {
                    // Level 9 is SharpZipLib's strongest deflate compression.
                    zipOutStream.SetLevel(9);
                    var buffer = new byte[4096];
                    // Set before the first PutNextEntry so every entry, metadata included, is
                    // encrypted with this password.
                    zipOutStream.Password = password;
                    foreach (String sourceFile in packageInputFiles)
                    {
                        // For "C:\build\scripts\a.sql" the parent path is "C:\build\scripts", the
                        // parent name "scripts" and the entry "scripts/a.sql"; a path with no
                        // backslash makes Substring throw, which ends in false.
                        String fileParentPath = sourceFile.Substring(0, sourceFile.LastIndexOf("\\"));
                        String fileParentName = fileParentPath.Substring(fileParentPath.LastIndexOf("\\") + 1);
                        ZipEntry entry = new ZipEntry(String.Format("{0}/{1}", fileParentName, Path.GetFileName(sourceFile)));
                        entry.DateTime = DateTime.Now;
                        zipOutStream.PutNextEntry(entry);
                        using (FileStream srcFs = File.OpenRead(sourceFile))
                        {
                            int sourceBytes;
                            // The final pass reads zero bytes and writes nothing, so the do-while
                            // ends cleanly at end of file.
                            do
                            {
                                sourceBytes = srcFs.Read(buffer, 0, buffer.Length);
                                zipOutStream.Write(buffer, 0, sourceBytes);
                            }
                            while (sourceBytes > 0);
                        }
                    }
                    // Metadata goes in after all input files under the name
                    // GetPackageFileFromToRelease looks for.
                    AddMetaDataFile(zipOutStream, packageMetaData);
                    // Finish writes the zip central directory; without it the archive cannot be
                    // read.
                    zipOutStream.Finish();
                    zipOutStream.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString());
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns false after logging any exception, including a rejected entry path; files
        /// extracted before the failure stay on disk.
        /// </summary>
        public Boolean DeCompressFiles(String packagePath, String packageExtractPath, String packageExtractPassword)
        {
            try
            {
                ZipEntry theEntry;
                using (FileStream zipFileStream = File.OpenRead(packagePath))
                using (ZipInputStream zipInStream = new ZipInputStream(zipFileStream))
                {
                    zipInStream.Password = packageExtractPassword;
                    while ((theEntry = zipInStream.GetNextEntry()) != null)
                    {
                        String fileName = Path.GetFileName(theEntry.Name);

                        // Created only once an entry exists, so an empty archive creates no
                        // folder.
                        if (!Directory.Exists(packageExtractPath))
                        {
                            Directory.CreateDirectory(packageExtractPath);
                        }

                        // Directory entries have an empty file name and are skipped; their folders
                        // appear when a file inside them is written.
                        if (fileName.Length > 0)
                        {
                            var filePath = String.Format("{0}\\{1}", packageExtractPath, theEntry.Name);
                            // An entry such as "..\x.dll" resolves above the extract folder and
                            // aborts the whole extraction.
                            if (!IsInsideFolder(packageExtractPath, filePath))
                            {
                                throw new InvalidDataException(String.Format("Package entry '{0}' resolves outside the extract folder.", theEntry.Name));
                            }
                            var fileDirectory = Path.GetDirectoryName(filePath);
                            if (!Directory.Exists(fileDirectory))
                            {
                                Directory.CreateDirectory(fileDirectory);
                            }
                            using (FileStream streamWriter = File.Create(filePath))
                            {
                                byte[] data = new byte[4096];
                                int size;
                                do
                                {
                                    size = zipInStream.Read(data, 0, data.Length);
                                    streamWriter.Write(data, 0, size);
                                } while (size > 0);
                            }
                            // The match is case-sensitive, so ".ZIP" entries stay packed.
                            if (filePath.EndsWith(".zip"))
                            {
                                UnZipScriptFiles(filePath);
                            }
                        }
                    }
                    theEntry = null;
                    zipInStream.Close();
                    zipInStream.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one trailing separator so "C:\out" becomes "C:\out\", and "C:\outside\a" does not
        /// pass as inside; the comparison ignores case.
        /// </summary>
        private static Boolean IsInsideFolder(String baseFolder, String filePath)
        {
            String basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unpacks a nested archive into its own folder, dropping all entry subfolders; errors are
        /// logged and swallowed so the outer extraction carries on.
        /// </summary>
        private void UnZipScriptFiles(String packagefilePath)
        {
            try
            {
                using (FileStream zipFileStream = File.OpenRead(packagefilePath))
                using (ZipInputStream zipInStream = new ZipInputStream(zipFileStream))
                {
                    ZipEntry theEntry;
                    while ((theEntry = zipInStream.GetNextEntry()) != null)
                    {
                        String fileName = Path.GetFileName(theEntry.Name);
                        if (fileName.Length == 0)
                        {
                            continue;
                        }
                        // Entries with the same file name in different subfolders map to one path,
                        // and the later entry overwrites the earlier.
                        var filePath = String.Format("{0}\\{1}", Path.GetDirectoryName(packagefilePath), fileName);

                        using (FileStream streamWriter = File.Create(filePath))
                        {
                            byte[] data = new byte[4096];
                            int size;
                            do
                            {
                                size = zipInStream.Read(data, 0, data.Length);
                                streamWriter.Write(data, 0, size);
                            } while (size > 0);
                        }
                    }
                    theEntry = null;
                    zipInStream.Close();
                    zipInStream.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString());
            }
        }
        
        /// <summary>
        /// Exceptions, such as a null buffer, are logged and swallowed, so the package is still
        /// finished and CompressPackageFiles still returns true.
        /// </summary>
        private void AddMetaDataFile(ZipOutputStream zipOutStream, Byte[] buffer)
        {
            try
            {
                ZipEntry entry = new ZipEntry("PackageInfo.xml");
                entry.DateTime = DateTime.Now;
                zipOutStream.PutNextEntry(entry);
                zipOutStream.Write(buffer, 0, buffer.Length);
                entry = null;
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString());
            }
        }

        /// <summary>
        /// Returns null if the file is missing, has no PackageInfo.xml, has no Package element
        /// holding FromToRelease, or if anything throws.
        /// </summary>
        public PackageInfo GetPackageFileFromToRelease(String filePath, String packageExtractPassword)
        {
            PackageInfo packageInfo = null;
            try
            {
                if (File.Exists(filePath))
                {
                    ZipEntry theEntry;
                    using (FileStream zipFileStream = File.OpenRead(filePath))
                    using (ZipInputStream zipInStream = new ZipInputStream(zipFileStream))
                    {
                        zipInStream.Password = packageExtractPassword;
                        // The archive is opened twice: ZipInputStream walks the entries to find
                        // the metadata by name, and ZipFile reads that entry's content.
                        using (FileStream fileStream = new FileStream(filePath, FileMode.Open,
                                                                    FileAccess.Read))
                        {
                            ZipFile zipFile = new ZipFile(fileStream);
                            zipFile.Password = packageExtractPassword;
                            while ((theEntry = zipInStream.GetNextEntry()) != null)
                            {
                                // Exact, case-sensitive match on a root-level entry only.
                                if (theEntry.Name == "PackageInfo.xml")
                                {
                                    using (StreamReader reader = new StreamReader(zipFile.GetInputStream(theEntry)))
                                    {
                                        String content = reader.ReadToEnd();
                                        XDocument xml = XDocument.Parse(content);
                                        // Takes the first Package element, at any depth, that has
                                        // a FromToRelease child.
                                        XElement tables = xml.Descendants("Package").Where(e => e.Element("FromToRelease") != null).FirstOrDefault();
                                        if (tables != null)
                                        {
                                            packageInfo = new PackageInfo();
                                            // A missing PackageID element throws here, and the
                                            // catch turns the result into null.
                                            packageInfo.PackageID = tables.Element("PackageID").Value;
                                            // "1.2-1.3" gives From "1.2" and To "1.3"; "1.2" or
                                            // "1.2-1.3-x" splits into other than two parts and
                                            // leaves both null.
                                            String[] fromToRelease = tables.Element("FromToRelease").Value.Split(new[] { '-' });
                                            if (fromToRelease != null && fromToRelease.Length == 2)
                                            {
                                                packageInfo.FromRelease = fromToRelease[0];
                                                packageInfo.ToRelease = fromToRelease[1];
                                            }
                                        }
                                        xml = null;
                                        // Stops at the first PackageInfo.xml whether or not it
                                        // held usable data.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString());
                packageInfo = null;
            }
            return packageInfo;
        }
    }
}
