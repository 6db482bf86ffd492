/*
 * Thin wrappers over System.IO file and directory checks; TempPath is read once, when the class is
 * initialized.
 */
using System;
using System.IO;

namespace Dalnovio.Common.Utils.source.Miscelania.fileutils
{
    public static class FileUtils
    {
        public static readonly String TempPath = Path.GetTempPath();

        public static void DeleteFile(String fileName)
        {
            // Checking existence first makes a missing file a no-op, while other deletion errors
            // still propagate.
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        public static Boolean FileExists(String fileName)
        {

            return File.Exists(fileName);
        }

        public static Boolean DirExists(String directory)
        {

            return Directory.Exists(directory);
        }
    }
}
