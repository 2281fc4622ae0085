/*
 * Helpers read, list, write and delete files, and pass text through Encryption. Relative paths are
 * resolved against Unity's persistent data folder by joining with "/"; the isAbsolutePath flag
 * skips that step, and SaveFileOtherThread always takes its path as given. Null or empty paths
 * return early, and a missing file or directory gives null or false.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace Evvezo.Utils
{
    public class FileUtilities
    {
        public FileUtilities()
        {
        }

        public static string EncodeData(string rawText)
        {
            return Encryption.Encrypt(rawText, "YOUR_ENCRYPTION_KEY", null);
        }

        /// <summary>
        /// final stays empty unless Decrypt's callback reports failure before it returns, in which
        /// case the still-encoded input comes back unchanged, e.g. a failed decode of "abc" returns
        /// "abc". An empty input that fails leaves final empty, so rawText is returned instead.
        /// </summary>
        public static string DecodeData(string encodeText)
        {
            string final = string.Empty;
            string rawText = Encryption.Decrypt(encodeText, "YOUR_ENCRYPTION_KEY", res=>{ if(!res) {final = encodeText;}});
            
            if (final.Length>0)
                return final;

            return rawText;
        }

        public static string GetWritablePath(string relativeFilePath)
        {
            // Joins with a single "/", so "saves/a.dat" becomes persistentDataPath +
            // "/saves/a.dat"; a leading slash in the argument would give a double slash.
            return Application.persistentDataPath + "/" + relativeFilePath;
        }

        public static string GetWritableFolder()
        {
            return Application.persistentDataPath;
        }

        public static void CreateDirectory(string folder)
        {
            string writablePath = GetWritableFolder() + "/" + folder;

            if (!Directory.Exists(writablePath))
            {
                Directory.CreateDirectory(writablePath);
            }
        }

        /// <summary>
        /// Returns null for a null or empty path or when the resolved file is absent; otherwise the
        /// whole file is read into memory in one call.
        /// </summary>
        public static byte[] LoadFile(string filePath, bool isAbsolutePath = false)
        {
            //Check
            if (filePath == null || filePath.Length == 0)
            {
                return null;
            }

            string absoluteFilePath = filePath;

            if (!isAbsolutePath)
            {
                absoluteFilePath = FileUtilities.GetWritablePath(filePath);
            }

            if (File.Exists(absoluteFilePath))
            {
                return File.ReadAllBytes(absoluteFilePath);
            }

            return null;
        }
        
        public static string[] GetFiles(string directoryPath, bool isAbsolutePath = false)
        {
            // Gives null, not an empty array, when the folder is missing; Directory.GetFiles
            // returns full paths of files directly in that folder only.
            if (string.IsNullOrEmpty(directoryPath))
            {
                return null;
            }

            string absoluteDirPath = directoryPath;

            if (!isAbsolutePath)
            {
                absoluteDirPath = FileUtilities.GetWritablePath(directoryPath);
            }
            
            
            if (Directory.Exists(absoluteDirPath))
            {
                return Directory.GetFiles(absoluteDirPath);
            }

            return null;
        }

        /// <summary>
        /// Besides checking, this creates the file's parent folder when it is missing, so a plain
        /// existence query can leave a new empty folder on disk.
        /// </summary>
        public static bool IsFileExist(string filePath, bool isAbsolutePath = false)
        {
            //Check
            if (filePath == null || filePath.Length == 0)
            {
                return false;
            }

            string absoluteFilePath = filePath;

            if (!isAbsolutePath)
            {
                absoluteFilePath = FileUtilities.GetWritablePath(filePath);
            }

            string absoluteDir = Path.GetDirectoryName(absoluteFilePath);

            if (!Directory.Exists(absoluteDir)) Directory.CreateDirectory(absoluteDir);

            return File.Exists(absoluteFilePath);
        }

        /// <summary>
        /// Missing parent folders are created first, then any existing file is overwritten; the
        /// resolved absolute path is returned, or null for a null or empty path.
        /// </summary>
        public static string SaveFile(byte[] bytes, string filePath, bool isAbsolutePath = false, bool isSaveResource = false)
        {
            //Check
            if (filePath == null || filePath.Length == 0)
            {
                return null;
            }

            string absoluteFilePath = filePath;

            if (!isAbsolutePath)
            {
                absoluteFilePath = FileUtilities.GetWritablePath(filePath);
            }

            string absoluteDir = Path.GetDirectoryName(absoluteFilePath);

            if (!Directory.Exists(absoluteDir)) Directory.CreateDirectory(absoluteDir);

            File.WriteAllBytes(absoluteFilePath, bytes);

            return absoluteFilePath;
        }

        public static string SaveFileOtherThread(byte[] bytes, string filePath)
        {
            //Check
            if (filePath == null || filePath.Length == 0)
            {
                return null;
            }

            // No persistent-folder resolution here: a relative path is taken relative to the
            // process's current directory.
            string absoluteFilePath = filePath;

            string absoluteDir = Path.GetDirectoryName(absoluteFilePath);

            if (!Directory.Exists(absoluteDir)) Directory.CreateDirectory(absoluteDir);

            File.WriteAllBytes(absoluteFilePath, bytes);   

            return absoluteFilePath;
        }

        /// <summary>
        /// A relative path is resolved once and handed to a recursive call with isAbsolutePath
        /// true, so both forms share the exists-then-delete branch; true only when a file was
        /// actually deleted.
        /// </summary>
        public static bool DeleteFile(string filePath, bool isAbsolutePath = false)
        {
            //Check
            if (filePath == null || filePath.Length == 0)
            {
                return false;
            }

            if (isAbsolutePath)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    return true;
                }
                else return false;
            }

            string absoluteFilePath = FileUtilities.GetWritablePath(filePath);

            return DeleteFile(absoluteFilePath, true);
        }
    }
}
