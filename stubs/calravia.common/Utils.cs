/*
 * A small stand-in for the maker's shared library (calravia.common), written from the calls the
 * reader GUI makes: folder and file helpers and zip extraction on System.IO.Compression.
 */
using System;
using System.IO;
using System.IO.Compression;
using calravia.common.Exceptions;

namespace calravia.common.utils
{
    /// <summary>File-system helpers.</summary>
    public static class BTUtil
    {
        /// <summary>How ClearFolder removes things.</summary>
        public enum DeleteOptions
        {
            /// <summary>Asks for a recoverable delete; there is no recycle bin here, so it deletes.</summary>
            AllowUndo
        }

        /// <summary>Creates a folder and any missing parents.</summary>
        public static void CreateFolder(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>Deletes every file and subfolder inside a folder, keeping the folder.</summary>
        public static void ClearFolder(string path, DeleteOptions options)
        {
            foreach (string file in Directory.GetFiles(path))
                File.Delete(file);
            foreach (string dir in Directory.GetDirectories(path))
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// Extracts every entry of a zip into a folder. Password-protected archives are not
        /// supported (pass null or empty). <paramref name="overwrite"/> replaces existing files;
        /// <paramref name="keepPaths"/> keeps the entries' folders, otherwise all land in destFolder.
        /// </summary>
        public static void UnzipAll(string zip, string password, string destFolder, bool overwrite, bool keepPaths)
        {
            if (!string.IsNullOrEmpty(password))
                throw new BTException("Password-protected archives are not supported: " + zip);

            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (entry.Name.Length == 0)
                        continue;
                    string target = Path.Combine(destFolder, keepPaths ? entry.FullName : entry.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, overwrite);
                }
            }
        }

        /// <summary>Deletes a file if it exists; never throws.</summary>
        public static void SafeDeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Deletes a folder and everything in it if it exists; never throws.</summary>
        public static void SafeDeleteDirectory(string path)
        {
            try
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
