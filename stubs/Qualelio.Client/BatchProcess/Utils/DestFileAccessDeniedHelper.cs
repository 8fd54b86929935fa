// Stand-in for the Qualelio batch-process framework's record of destination files that could not be replaced, per source item.
using System;
using System.Collections.Generic;
using System.Linq;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Utils
{
    public static class DestFileAccessDeniedHelper
    {
        private static readonly Dictionary<Guid, List<string>> FileNameList = new Dictionary<Guid, List<string>>();

        public static void ClearDestFileAccessDeniedError(IEnumerable<ILibraryItem> itemList)
        {
            lock (FileNameList)
            {
                foreach (ILibraryItem item in itemList)
                {
                    FileNameList.Remove(item.UniqueId);
                }
            }
        }

        public static bool IsDestFileAccessDeniedError(IEnumerable<ILibraryItem> itemList)
        {
            return itemList.Any(IsDestFileAccessDeniedError);
        }

        public static bool IsDestFileAccessDeniedError(ILibraryItem item)
        {
            lock (FileNameList)
            {
                return FileNameList.ContainsKey(item.UniqueId);
            }
        }

        public static void AddDestFileAccessDeniedFileName(ILibraryFile sourceFile, string fileName)
        {
            lock (FileNameList)
            {
                List<string> list;
                if (!FileNameList.TryGetValue(sourceFile.UniqueId, out list))
                {
                    FileNameList[sourceFile.UniqueId] = list = new List<string>();
                }
                list.Add(fileName);
            }
        }

        public static string GetDestFileAccessDeniedErrorText(ILibraryItem item)
        {
            lock (FileNameList)
            {
                List<string> list;
                return FileNameList.TryGetValue(item.UniqueId, out list) ? String.Join(", ", list) : String.Empty;
            }
        }
    }
}
