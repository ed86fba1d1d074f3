using System;
using System.IO;
namespace Zenvedex.nTier.VOps.Shared
{
    /// <summary>
    /// Class contains utility functions which can be executed on both client and server sides.
    /// </summary>
    public class FilingSharedUtil
    {
        /// <summary>
        /// FilingSharedUtil : Function to strip trailing slashes from folder name.
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public static string StripTrailingSlashes(string folderName)
        {
            // A null, empty or whitespace-only name becomes "". Only one trailing backslash is
            // removed, and a forward slash is left as it is.
            if (folderName == null || folderName.Trim().Equals(""))
            {
                folderName = "";
            }
            else
            {
                if (folderName[folderName.Length - 1] == '\\')
                {
                    folderName = folderName.Substring(0, folderName.Length - 1);
                }
            }

            return folderName;
        }


        /// <summary>
        /// Medium : FilingSharedUtil : Function to join root and subfolders. Also checked whether the 
        /// folder has a \ or not.
        /// </summary>
        /// <param name="rootFolder">Root folder</param>
        /// <param name="subFolder">Complete physical path of subfolder</param>
        /// <returns></returns>
        public static string JoinFolders(string rootFolder, string subFolder)
        {
            // Paths are joined with one backslash separator, and a trailing backslash on the
            // subfolder is removed.
            if (rootFolder != null && !rootFolder.Trim().Equals("") && rootFolder[rootFolder.Length - 1] == '\\')
            {
                if (subFolder != null && !subFolder.Trim().Equals("") && subFolder[subFolder.Length - 1] == '\\')
                {
                    return rootFolder + StripTrailingSlashes(subFolder);
                }
                else
                {
                    return rootFolder + subFolder;
                }
            }
            else
            {
                if (rootFolder != null && !rootFolder.Trim().Equals(""))
                {
                    if (subFolder != null && !subFolder.Trim().Equals("") && subFolder[subFolder.Length - 1] == '\\')
                    {
                        return rootFolder + "\\" + StripTrailingSlashes(subFolder);
                    }
                    else
                    {
                        // A null subfolder is appended as an empty string, so the result is the
                        // root followed by a trailing backslash.
                        return rootFolder + "\\" + subFolder;
                    }
                }
                else
                {
                    // With no usable root, the subfolder is returned as it is, and null becomes
                    // "".
                    return subFolder ?? "";
                }
            }
        }

        /// <summary>
        /// Medium : FilingSharedUtil : Function to convet a physical file to a stream,
        /// stream of type byte will be converted in a Web Method variable to transfer the 
        /// files between client and server.
        /// </summary>
        /// <param name="fileName">Complete path of the file</param>
        /// <returns>Byte stream of the file.</returns>
        public static byte[] ConvertFileToStream(string fileName)
        {
            byte[] file = null;

            //This has been added to solve the problem of the files which are open.
            //you cannot open a file which is currently being used by some other process.
            //but you can open a file copy.
            //thats why this part of code opens a copy of the file and opens that
            //copy in place of the original file.
            String newFile = "";
            // The file is copied to a unique name in the base local folder, because a file held
            // open by another process can still be copied and then read. Each call uses its own
            // copy, so calls at the same time do not overwrite each other's copy.
            newFile = System.IO.Path.Combine(ZenvedexFilingConstants.Instance.BaseLocalFolder, Guid.NewGuid().ToString("N") + ".doc");
            System.IO.File.Copy(fileName, newFile, true);
            fileName = newFile;

            FileStream objfilestream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            using (BinaryReader reader = new BinaryReader(objfilestream))
            {
                long finalbytelength = new FileInfo(fileName).Length;
                // The length is cast to int, so files of 2 GB or more are not supported by this
                // read.
                file = reader.ReadBytes((int)finalbytelength);
            }
            objfilestream.Close();
            objfilestream.Dispose();

            //This has been added because the copy that was created.
            //has to be deleted after the stream has been saved as a byte file.
            //this was remaining hanging in thin air.
            System.IO.File.Delete(newFile);

            return file;
        }

        /// <summary>
        /// Medium : FilingSharedUtil : Function to convert a file stream to a physical file.
        /// </summary>
        /// <param name="filsStream">Byte stream incoming from the server.</param>
        /// <param name="fileName">Complete path of the file to be saved.</param>
        public static void ConvertStreamToFile(byte[] filsStream, string fileName)
        {
            // FileMode.Create replaces any file that already exists. A null byte array throws from
            // Write after the file has already been emptied.
            using (BinaryWriter w = new BinaryWriter(System.IO.File.Open(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write)))
            {
                w.Write(filsStream);
            }
        }
    }
}
