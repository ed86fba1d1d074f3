/*
 * Tests the release manager helper libraries: text encryption and hashing, the Logger that writes
 * through named file appenders, and the PackageManager that zips release scripts under a password
 * and unpacks them. The package tests build their input in a TempFolder, including a nested zip
 * written directly with SharpZipLib. They then check that compressing, reading the package info
 * and extracting agree with each other. One key serves as the encryption key and as the package
 * password throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;
using Zenvedex.ReleaseManager.Cryptography;
using Zenvedex.ReleaseManager.Logging;
using Zenvedex.ReleaseManager.Packaging;

namespace Zenvedex.Tests
{
    /// <summary>007 cryptography, 008 logging and 009 packaging.</summary>
    public class ReleaseManagerLibrariesTests
    {
        /// <summary>
        /// A 32-character key used both for keyed encryption and as the password of the packages.
        /// </summary>
        private const string PackageKey = "0123456789abcdef0123456789ABCDEF";

        [Fact]
        public void EncryptThenDecryptGivesTheTextBack_WithTheGlobalKeyAndAGivenKey()
        {
            // The one-argument overloads use a built-in key, so no key is passed on either side.
            string global = EncryptDecryptManager.EncryptData("client secret");
            Assert.NotEqual("client secret", global);
            Assert.Equal("client secret", EncryptDecryptManager.DecryptData(global));

            string keyed = EncryptDecryptManager.EncryptData("package key", PackageKey);
            Assert.NotEqual(global, keyed);
            Assert.Equal("package key", EncryptDecryptManager.DecryptData(keyed, PackageKey));
            // A wrong key fails and is reported as an empty text, not thrown.
            Assert.Equal(string.Empty, EncryptDecryptManager.DecryptData(keyed, "ffffffffffffffffffffffffffffffff"));
        }

        [Fact]
        public void HashIsStableAndDependsOnTheText()
        {
            string hash = EncryptDecryptManager.GenerateHashString("abc");
            Assert.Equal(hash, EncryptDecryptManager.GenerateHashString("abc"));
            Assert.NotEqual(hash, EncryptDecryptManager.GenerateHashString("abd"));
            // The hash is Base64 text. It decodes to a fixed 20 bytes whatever the input length.
            Assert.Equal(20, Convert.FromBase64String(hash).Length);
        }

        [Fact]
        public void ErrorLoggedThroughANamedFileAppenderLandsInTheGivenFile()
        {
            using (TempFolder folder = new TempFolder())
            {
                string logFile = folder.File("upgrade.log");
                // The last two arguments name the appender and the file that appender should write
                // to from now on.
                Logger.LogError(this, "script 3 failed", "LogFileAppender", logFile);
                // GetLogFilePath reports the named appender's current file, and it returns an
                // empty string for a name that no appender has.
                Assert.Equal(logFile, Logger.GetLogFilePath("LogFileAppender"));
                Assert.Equal(string.Empty, Logger.GetLogFilePath("NoSuchAppender"));

                // Logging with another file retargets the same appender. "upgrade done" therefore
                // lands only in second.log, while upgrade.log keeps the earlier error.
                Logger.LogInfo(this, "upgrade done", "LogFileAppender", folder.File("second.log"));
                string first = ReadShared(logFile);
                Assert.Contains("ERROR", first);
                Assert.Contains("script 3 failed", first);
                Assert.DoesNotContain("upgrade done", first);
                Assert.Contains("upgrade done", ReadShared(folder.File("second.log")));
                // Points the appender at a file outside the temp folder so that it no longer
                // targets the folder being disposed.
                Logger.LogInfo(this, "back", "LogFileAppender", Path.Combine(Path.GetTempPath(), "zvx-tests.log"));
            }
        }

        /// <summary>
        /// Opens the file with FileShare.ReadWrite so the read succeeds while a logger still has
        /// the file open for writing.
        /// </summary>
        internal static string ReadShared(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void PackageIsCompressedWithItsInfoReadBackAndDecompressed()
        {
            using (TempFolder folder = new TempFolder())
            {
                string scripts = Path.Combine(folder.Path, "Scripts");
                Directory.CreateDirectory(scripts);
                string script = Path.Combine(scripts, "001_create.sql");
                File.WriteAllText(script, "CREATE TABLE t (id int);");
                // A nested zip made with a folder entry, as archive tools write them.
                string nested = Path.Combine(scripts, "more.zip");
                using (FileStream file = File.Create(nested))
                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(file))
                {
                    zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("sub/"));
                    zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("sub/002_more.sql"));
                    byte[] data = Encoding.UTF8.GetBytes("SELECT 1;");
                    zip.Write(data, 0, data.Length);
                    zip.Finish();
                }
                Guid id = Guid.NewGuid();
                byte[] info = Encoding.UTF8.GetBytes("<Packages><Package><PackageID>" + id + "</PackageID><FromToRelease>7.1-7.3</FromToRelease></Package></Packages>");
                string output = Path.Combine(folder.Path, "out");

                // File paths are joined with backslashes under folder.Path. Extraction recreates
                // them from Scripts down, as in extract/Scripts/001_create.sql.
                Assert.True(PackageManager.Instance.CompressPackageFiles(output, id, "p.zip", new List<string> { folder.Path + "\\Scripts\\001_create.sql", folder.Path + "\\Scripts\\more.zip" }, info, PackageKey));
                string package = Path.Combine(output, "p.zip");
                Assert.True(File.Exists(package));

                PackageInfo read = PackageManager.Instance.GetPackageFileFromToRelease(package, PackageKey);
                Assert.Equal(id.ToString(), read.PackageID);
                Assert.Equal("7.1", read.FromRelease);
                Assert.Equal("7.3", read.ToRelease);
                // A wrong password yields null rather than an exception.
                Assert.Null(PackageManager.Instance.GetPackageFileFromToRelease(package, "wrong password"));

                string extract = Path.Combine(folder.Path, "extract");
                Assert.True(PackageManager.Instance.DeCompressFiles(package, extract, PackageKey));
                Assert.Equal("CREATE TABLE t (id int);", File.ReadAllText(Path.Combine(extract, "Scripts", "001_create.sql")));
                Assert.Equal("SELECT 1;", File.ReadAllText(Path.Combine(extract, "Scripts", "002_more.sql")));
                // The info bytes are stored in the package as PackageInfo.xml and extracted with
                // the scripts.
                Assert.True(File.Exists(Path.Combine(extract, "PackageInfo.xml")));
            }
        }

        [Fact]
        public void PackageEntryThatResolvesOutsideTheExtractFolderIsRefused()
        {
            using (TempFolder folder = new TempFolder())
            {
                string package = folder.File("evil.zip");
                using (FileStream file = File.Create(package))
                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(file))
                {
                    // The entry uses the right password, so a refusal can only come from its path.
                    zip.Password = PackageKey;
                    // "../escaped.sql" would resolve to folder/escaped.sql, one level above the
                    // extract folder.
                    zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("../escaped.sql"));
                    byte[] data = Encoding.UTF8.GetBytes("DROP TABLE t;");
                    zip.Write(data, 0, data.Length);
                    zip.Finish();
                }

                Assert.False(PackageManager.Instance.DeCompressFiles(package, Path.Combine(folder.Path, "extract"), PackageKey));
                Assert.False(File.Exists(folder.File("escaped.sql")));
            }
        }
    }
}
