using System;
using System.IO;
using System.IO.Compression;

namespace CostStandardMgr.Tests
{
    /// <summary>Paths of the test inputs under Data/, and zip archives built from their text.</summary>
    internal static class TestData
    {
        public static string PathOf(string relative)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", relative);
        }

        /// <summary>A fresh temporary path with the given extension.</summary>
        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>Zips the files of Data/folder (entry names are the file names, UTF-8) into a temporary file.</summary>
        public static string Zip(string folder, string extension = ".zip")
        {
            string target = TempFile(extension);
            ZipFile.CreateFromDirectory(PathOf(folder), target);
            return target;
        }
    }
}
