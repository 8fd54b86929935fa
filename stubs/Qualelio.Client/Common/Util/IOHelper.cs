// Stand-in for the Qualelio client framework's file-system helper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Qualelio.Client.Common.Util
{
    public static class IOHelper
    {
        private static readonly string[] DrawingExtensionList = { ".dwg", ".dxf" };
        private static readonly string[] ExcelExtensionList = { ".xls", ".xlsx", ".xlsm" };
        private static readonly string[] OfficeExtensionList = { ".doc", ".docx", ".xls", ".xlsx", ".xlsm", ".ppt", ".pptx" };

        public static bool IsExistNotHiddenDirectory(string path)
        {
            return Directory.Exists(path) && (new DirectoryInfo(path).Attributes & FileAttributes.Hidden) == 0 && !IsHiddenName(path);
        }

        public static bool IsExistNotHiddenFile(string path)
        {
            return File.Exists(path) && (new FileInfo(path).Attributes & FileAttributes.Hidden) == 0 && !IsHiddenName(path);
        }

        public static bool IsExtEqual(string path, string ext)
        {
            return String.Equals(Path.GetExtension(path), ext, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsFileDrawing(string path)
        {
            return HasExtension(path, DrawingExtensionList);
        }

        public static bool IsFileExcel(string path)
        {
            return HasExtension(path, ExcelExtensionList);
        }

        public static bool IsFileOffice(string path)
        {
            return HasExtension(path, OfficeExtensionList);
        }

        public static string Rename(string path, string newFileName)
        {
            string newPath = Path.Combine(Path.GetDirectoryName(path), newFileName);
            if (!String.Equals(path, newPath, StringComparison.Ordinal))
            {
                if (File.Exists(newPath))
                {
                    File.Delete(newPath);
                }
                File.Move(path, newPath);
            }
            return newPath;
        }

        public static void Delete(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        public static IReadOnlyList<string> CreateParentList(string path, string stopPath)
        {
            var list = new List<string>();
            string stop = Path.GetFullPath(stopPath).TrimEnd(Path.DirectorySeparatorChar);
            DirectoryInfo directory = new FileInfo(Path.GetFullPath(path)).Directory;
            while (directory != null && !String.Equals(directory.FullName.TrimEnd(Path.DirectorySeparatorChar), stop, StringComparison.OrdinalIgnoreCase))
            {
                list.Insert(0, directory.FullName);
                directory = directory.Parent;
            }
            return list;
        }

        public static void CreateDirectoryListInPath(string path)
        {
            string directory = Path.HasExtension(path) ? Path.GetDirectoryName(path) : path;
            if (!String.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        // The path of the file at path as seen from the folder of the file at basePath (the reference the latter makes to it).
        public static string CreateRelativePath(string path, string basePath)
        {
            var fromUri = new Uri(AppendSeparator(Path.GetDirectoryName(Path.GetFullPath(basePath))));
            var toUri = new Uri(Path.GetFullPath(path));
            return Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        private static string AppendSeparator(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? path : path + Path.DirectorySeparatorChar;
        }

        private static bool IsHiddenName(string path)
        {
            return Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar)).StartsWith(".", StringComparison.Ordinal);
        }

        private static bool HasExtension(string path, IEnumerable<string> extensionList)
        {
            return extensionList.Any(ext => IsExtEqual(path, ext));
        }
    }
}
