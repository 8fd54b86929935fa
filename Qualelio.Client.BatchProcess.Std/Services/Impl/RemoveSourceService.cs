/*
 * Cleans the local storage root. It recursively deletes every file that is not a PDF under the
 * folder returned by the root-path service, then removes, from the bottom up, any directories left
 * empty, the root included. The item list is only null-checked and does not decide which files are
 * removed. Cancellation is checked once, before anything is deleted. Any exception is logged and
 * rethrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class RemoveSourceService : IRemoveSourceService
    {
        private readonly ILocalStorageRootPathService _localStoragePathService;
        
        public RemoveSourceService(ILocalStorageRootPathService localStoragePathService)
        {
            _localStoragePathService = localStoragePathService;
        }
        
        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            if (token.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());
            ProcessAction(itemList);
        }

        private void ProcessAction(IList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            
            try
            {   
                string localFolderPath = GetLocalFolderPath();

                RemoveSourceFileList(localFolderPath);
            }
            catch (System.Exception e)
            {
                LogHelper.Error(e);
                // The exception is rethrown with its original stack after logging, so the caller
                // still sees the failure.
                throw;
            }
        }
        
        private void RemoveSourceFileList(string localPath)
        {
            // If the folder does not exist, nothing happens.
            if (!Directory.Exists(localPath))
            {
                return;
            }
            
            DirectoryInfo dirInfo = new DirectoryInfo(localPath);

            RemoveSourceFileList(dirInfo);
        }

        private void RemoveSourceFileList(DirectoryInfo dirInfo)
        {
            CheckHelper.CheckNull(dirInfo, nameof(dirInfo));
            
            // Subdirectories are handled first, so children that are emptied and deleted no longer
            // count when this directory's emptiness is checked. For example, root/a/x.dwg plus
            // root/a/y.pdf deletes x.dwg, but a and root stay because y.pdf remains.
            foreach (var dir in dirInfo.GetDirectories())
            {
                RemoveSourceFileList(dir);
            }

            foreach (var file in dirInfo.GetFiles())
            {
                RemoveSourceFile(file);
            }

            RemoveDirectoryIfEmpty(dirInfo);
        }

        private static void RemoveSourceFile(FileInfo fileInfo)
        {
            CheckHelper.CheckNull(fileInfo, nameof(fileInfo));
            
            // The comparison ignores case, so both ".pdf" and ".PDF" files are kept.
            if (!string.Equals(fileInfo.Extension, ".pdf", System.StringComparison.OrdinalIgnoreCase))
            {
                fileInfo.Delete();
            }
        }

        private static void RemoveDirectoryIfEmpty(DirectoryInfo dirInfo)
        {
            CheckHelper.CheckNull(dirInfo, nameof(dirInfo));
            
            if (IsDirectoryEmpty(dirInfo))
            {
                dirInfo.Delete();
            }
        }

        public static bool IsDirectoryEmpty(DirectoryInfo dirInfo)
        {
            CheckHelper.CheckNull(dirInfo, nameof(dirInfo));
            
            // Any remaining entry, file or subdirectory, makes the directory count as non-empty.
            return !dirInfo.EnumerateFileSystemInfos().Any();
        }

        private string GetLocalFolderPath()
        {
            return _localStoragePathService.Get();
        }
    }
}
