using System;
using System.IO;
using System.Linq;
using System.Text;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;
using Qualelio.Client.BatchProcess.Services;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// Service for retrieving library item path.
    /// </summary>
    public class LibraryItemStorageService : ILibraryItemStorageService
    {
        readonly ICfgService _cfgService;
        readonly ILocalStorageRootPathService _localStoragePathService;
        readonly IItemParentService _itemParentService;
        readonly INameService _nameService;

        /// <summary>
        /// Loaded lazily. If the configured value is null, it is read again on each access.
        /// </summary>
        string _publishFieldName;

        public string PublishFieldName
        {
            get
            {
                if (_publishFieldName == null)
                {
                    _publishFieldName = _cfgService.GetHierarchyRootParentPublishNameField();
                }
                return _publishFieldName;
            }
        }
        public LibraryItemStorageService(INameService nameService
                                       , ICfgService cfgService
                                       , ILocalStorageRootPathService localStoragePathService
                                       , IItemParentService itemParentService)
        {
            _cfgService = cfgService;
            _localStoragePathService = localStoragePathService;
            _itemParentService = itemParentService;
            _nameService = nameService;

        }

        /// <summary>
        /// Retrieves local file folder path.
        /// </summary>
        /// <param name="item"></param>
        public string GetFileLocalFolder(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            // Path.GetExtension gives an empty string for a name without an extension, and such
            // files use the source folder name.
            var extension = Path.GetExtension(item.Name);
            return GetLocalFolderPath(item, extension);
        }

        /// <summary>
        /// Retrieves local item folder path.
        /// </summary>
        /// <param name="item"></param>
        public string GetItemLocalFolder(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            return GetLocalFolderPath(item);
        }

        /// <summary>
        /// Create a relative path using the file extension.
        /// </summary>
        /// <param name="libraryItem"></param>
        /// <param name="extension"></param>
        /// <returns>If '.pdf' uses the PDF folder name.  Otherwise, uses the source folder name.</returns>
        string GetLocalFolderPath(ILibraryItem libraryItem, string extension)
        {
            CheckHelper.CheckNull(libraryItem, "libraryItem");
            CheckHelper.CheckNull(extension, "extension");

            var folderName = GetLocalFolderName(extension);

            // With root "C:\Local", folder "Proj/Sub/" and ".pdf", the result is
            // "C:\Local\Proj/Sub/PDF".
            return Path.Combine(GetLocalFolderPath(libraryItem), folderName);
        }

        /// <summary>
        ///  Retrieves Local File Folder Name
        /// </summary>
        /// <param name="extension">extension name</param>
        /// <returns>returns the local file folder name</returns>
        string GetLocalFolderName(string extension)
        {
            CheckHelper.CheckNull(extension, "extension");

            // A configured source folder name applies to every non-PDF extension, DWG included.
            return string.Equals(extension, ".pdf", StringComparison.OrdinalIgnoreCase) ? GetPdfFolderName() : GetSourceFolderName(extension);
        }

        /// <summary>
        /// Retrieves local source folder name.
        /// </summary>
        /// <param name="extension">extension name</param>
        /// <returns>the configured name if set; otherwise "DWG" for DWG files and "DOC" for the rest</returns>
        string GetSourceFolderName(string extension)
        {
            string folderName = _cfgService.GetPublishSourceFolderName();
            if (string.IsNullOrEmpty(folderName))
            {
                return string.Equals(extension, ".dwg", StringComparison.OrdinalIgnoreCase) ? "DWG" : "DOC";
            }
            else
            {
                return folderName;
            }
        }

        /// <summary>
        /// Retrieves local pdf folder name.
        /// </summary>
        /// <returns>returns the local pdf folder name</returns>
        string GetPdfFolderName()
        {
            var folderName = _cfgService.GetPublishPdfFolderName();
            if (!string.IsNullOrEmpty(folderName))
            {
                return folderName;
            }

            return "PDF";
        }

        /// <summary>
        /// Get the local folder path by using 'localStorageRoot' and 'item'.
        /// </summary>
        /// <param name="item">Library item to get local folder</param>
        string GetLocalFolderPath(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            var localStorageRoot = _localStoragePathService.Get();

            return GetItemLocalFolderPath(localStorageRoot, item);
        }

        /// <summary>
        /// Combine local file folder name to the given libraryItem path.
        /// </summary>
        public string GetItemLocalFolderPath(string localStorageRoot, ILibraryItem item)
        {
            CheckHelper.CheckNull(localStorageRoot, "localStorageRoot");
            CheckHelper.CheckNull(item, "item");

            var folderName = GetFolderName(item);

            // An empty folder name leaves the storage root itself as the item folder.
            return Path.Combine(localStorageRoot, folderName);
        }

        public string GetFolderName(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            // Auto-constructed target paths take precedence over the hierarchy-root setting.
            if (_cfgService.IsTargetPathAutoConstructed())
            {
                return GetTargetPathAutoConstructedFolderName(item);
            }

            var hierarchyRootType = _cfgService.GetHierarchyRootParentContentType();
            if (!string.IsNullOrEmpty(hierarchyRootType))
            {
                return GetFolderHierarchy(item, hierarchyRootType);
            }

            return string.Empty;
        }

        string GetTargetPathAutoConstructedFolderName(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            var list = _cfgService.GetHierarchyRootParentContentTypeList();
            // Exactly three content types must be configured, and only the last is used. Any other
            // count returns an empty name, so files sit directly under the root.
            if (list.Count != 3)
            {
                return string.Empty;
            }

            var contentType = list.Last();
            // If several parents match, the last one in list order is used.
            var parent = _itemParentService.GetParentList(item).LastOrDefault(p => string.Equals(p.ContentType, contentType, System.StringComparison.OrdinalIgnoreCase));
            if (parent == null)
            {
                return string.Empty;
            }

            return parent.Name;
        }

        string GetFolderHierarchy(ILibraryItem item, string hierarchyRootType)
        {
            CheckHelper.CheckNull(item, "item");
            CheckHelper.CheckNull(hierarchyRootType, "hierarchyRootType");

            var parentList = _itemParentService.GetParentList(item);

            // When the root type occurs more than once, the last occurrence counts. Only the
            // parents after it form the path, each followed by "/". For parents [Site,
            // Project(root), Phase, Lot], the result is "Phase/Lot/".
            var found = parentList.LastOrDefault(p => string.Equals(p.ContentType, hierarchyRootType, System.StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                return string.Empty;
            }
            var foundIndex = parentList.IndexOf(found);

            var folderList = new StringBuilder();
            for (int i = foundIndex + 1; i < parentList.Count; i++)
            {
                var parent = parentList[i];

                // Without a configured publish field, the parent's own name is used as the folder
                // name.
                var folderName = string.IsNullOrEmpty(PublishFieldName) ? parent.Name : _nameService.GetItemName(parent, PublishFieldName);
                folderList.Append(folderName).Append("/");
            }
            return folderList.ToString();
        }
    }
}
