using System;
using System.IO;

namespace SeldaNix.Common.Utilities
{
    public static class FileUtilities
    {
        /// <summary>
        /// Copies the files of the source folder into the target folder, which is created when
        /// missing, and the subfolders too when recursive. Existing files are overwritten.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            var source = new DirectoryInfo(sourceDirName);
            if (!source.Exists)
            {
                throw new DirectoryNotFoundException($"Source directory does not exist or could not be found: {sourceDirName}");
            }

            Directory.CreateDirectory(destDirName);
            foreach (var file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(destDirName, file.Name), true);
            }

            if (copySubDirs)
            {
                foreach (var subDir in source.GetDirectories())
                {
                    DirectoryCopy(subDir.FullName, Path.Combine(destDirName, subDir.Name), true);
                }
            }
        }

        /// <summary>
        /// Whether the folder exists, after creating it when asked to; false when it cannot be
        /// created.
        /// </summary>
        public static bool CheckDirectoryExists(string path, bool create)
        {
            try
            {
                if (!Directory.Exists(path) && create)
                {
                    Directory.CreateDirectory(path);
                }

                return Directory.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
