/*
 * Builds file names for merged PDFs. GetPdfFileName makes a timestamped name from a chain of
 * parent names. TryGetNameForMergedFile reads a configured calculated field and uses its value as
 * the name: it first checks the folder that matches the merged file's local directory, then every
 * parent of every item. The calculated-field and configuration services are resolved by name from
 * SpringFactoryHelper on each access, while the parent and local-path services are injected. A
 * failure in the field lookup is logged and becomes an empty string, which callers see the same
 * way as "no match".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class NameService : INameService
    {
        /// <summary>
        /// The placeholders are the base name, the current time as yyyy.MM.dd HH-mm, and the
        /// extension. Formatting uses the invariant culture, so the timestamp does not depend on
        /// the user's locale.
        /// </summary>
        private const string FileNameTemplate = @"{0} {1:yyyy.MM.dd HH-mm}{2}";
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;

        private readonly IItemParentService _itemParentService;

        public NameService(IBatchProcessItemLocalPathService itemLocalPathService, IItemParentService itemParentService)
        {
            _itemLocalPathService = itemLocalPathService;
            _itemParentService = itemParentService;
        }

        private static IItemCalcFieldWebService ItemCalcFieldService
        {
            get { return SpringFactoryHelper.GetObject<IItemCalcFieldWebService>(@"ItemCalcFieldService"); }
        }

        private static Qualelio.Client.Common.Service.ICfgService CfgService
        {
            get { return SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>(@"CfgService"); }
        }

        public string GetItemName(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            return item.Name;
        }

        /// <summary>
        /// Expects at least one name. With two names or fewer, the last one is the base. With more,
        /// the second-to-last is the base and the third-to-last is added as a prefix. Example:
        /// ["Lib", "Set", "Folder", "Doc"] gives "Set-Folder &lt;timestamp&gt;.pdf", while ["Lib",
        /// "Doc"] gives "Doc &lt;timestamp&gt;.pdf".
        /// </summary>
        public string GetPdfFileName(IReadOnlyList<string> parentNameList)
        {
            CheckHelper.CheckNull(parentNameList, "parentNameList");

            string pdfFileName = parentNameList[parentNameList.Count - 1];

            if (parentNameList.Count > 2)
            {
                pdfFileName = parentNameList[parentNameList.Count - 2];
            }

            pdfFileName = String.Format(CultureInfo.InvariantCulture, FileNameTemplate, pdfFileName, DateTime.Now,
                ".pdf");

            pdfFileName = AddParentFolderForSetIfExist(parentNameList, pdfFileName);

            return pdfFileName;
        }

        private static string AddParentFolderForSetIfExist(IReadOnlyList<string> parentNameList, string pdfFileName)
        {
            CheckHelper.CheckNull(pdfFileName, "pdfFileName");
            CheckHelper.CheckNull(parentNameList, "parentNameList");

            if (parentNameList.Count > 2)
            {
                int index = parentNameList.Count - 3;
                // Path.GetFileName keeps only the last segment when the parent name contains path
                // separators.
                pdfFileName = Path.GetFileName(parentNameList[index]) + "-" + pdfFileName;
            }

            return pdfFileName;
        }

        /// <summary>
        /// Returns String.Empty both when no configured field yields a name and when the lookup
        /// throws; the exception is only logged.
        /// </summary>
        public string TryGetNameForMergedFile(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            try
            {
                return GetNameForMergedFile(localPath, itemList);
            }
            catch (Exception error)
            {
                LogHelper.Error(error);
            }

            return String.Empty;
        }

        private string GetNameForMergedFile(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            // An empty configured field name turns off field-based naming entirely.
            string fieldName = CfgService.GetAsString(@"App.BatchPublishManager.MergePdf.Item.Field", String.Empty);
            if (!String.IsNullOrEmpty(fieldName))
            {
                // The folder matched to the merged file's own directory takes precedence; the
                // wider parent scan runs only when it gives nothing.
                string nameFromSrcParent = GetNameForMergedFileFromSrcParent(localPath, itemList, fieldName);
                if (!String.IsNullOrEmpty(nameFromSrcParent))
                {
                    return nameFromSrcParent;
                }

                return GetNameForMergedFileFromParentByFieldName(localPath, itemList, fieldName);
            }

            return String.Empty;
        }

        private string GetNameForMergedFileFromParentByFieldName(string localPath, IReadOnlyList<ILibraryItem> itemList, string fieldName)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(fieldName, "fieldName");

            // Items and their parents are visited in order, and the first parent with a non-empty
            // field value wins. Each parent costs a separate CalculateItemFieldValueList call.
            foreach (ILibraryItem item in itemList)
            {
                foreach (ILibraryItem parent in _itemParentService.GetParentList(item))
                {
                    var calcFieldList = ItemCalcFieldService.CalculateItemFieldValueList(parent.SitePath, parent.UniqueId,
                        new List<ICalcFieldValue>());

                    string folderName = GetNameForMergedFile(localPath, calcFieldList, fieldName);
                    if (!String.IsNullOrEmpty(folderName))
                    {
                        return folderName;
                    }
                }
            }

            LogHelper.Info(@"Parent with field name " + fieldName + @" not found");
            LogHelper.Info(@"Server relative path for first item " + itemList[0].ServerRelativePath);

            return String.Empty;
        }

        private string GetNameForMergedFileFromSrcParent(string localPath, IReadOnlyList<ILibraryItem> itemList, string fieldName)
        {
            ILibraryFolder srcParent = GetSrcParent(localPath, itemList);

            if (srcParent != null)
            {
                var calcFieldList = ItemCalcFieldService.CalculateItemFieldValueList(srcParent.SitePath, srcParent.UniqueId,
                    new List<ICalcFieldValue>());

                return GetNameForMergedFile(localPath, calcFieldList, fieldName);
            }

            return String.Empty;
        }

        /// <summary>
        /// Picks the first field whose name matches and whose value is non-empty, then appends the
        /// extension of localPath. For example, value "Report 7" with localPath "C:\out\merged.pdf"
        /// gives "Report 7.pdf". A field with a matching name but an empty value is skipped.
        /// </summary>
        private static string GetNameForMergedFile(string localPath, List<ICalcFieldValue> calcFieldList, string fieldName)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(calcFieldList, "calcFieldList");
            CheckHelper.CheckNull(fieldName, "fieldName");

            foreach (ICalcFieldValue calcField in calcFieldList)
            {
                if (CompareHelper.Equals(fieldName, calcField.Name.ToString()))
                {
                    var nameFolder = calcField.Value?.ToString();

                    if (!String.IsNullOrEmpty(nameFolder))
                    {
                        return calcField.Value?.ToString() + Path.GetExtension(localPath);
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Finds the library folder that corresponds to the directory of localPath. If an item's
        /// local file sits directly in that directory, the item's last parent is returned; if it
        /// sits one level below, the second-to-last parent is returned. The first item that matches
        /// either way decides. The result is null when nothing matches or the chosen parent is not
        /// an ILibraryFolder.
        /// </summary>
        private ILibraryFolder GetSrcParent(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            string dirName = new FileInfo(localPath).Directory.FullName;

            foreach (ILibraryItem item in itemList)
            {
                IList<ILibraryItem> parentList = _itemParentService.GetParentList(item);
                string itemDirName = new FileInfo(_itemLocalPathService.Get(item)).Directory.FullName;

                if (CompareHelper.Equals(dirName, itemDirName))
                {
                    return parentList[parentList.Count - 1] as ILibraryFolder;
                }

                // FileInfo built on a directory path yields its containing directory, so this is
                // the item's grandparent directory on disk.
                string itemParentDirName = new FileInfo(itemDirName).Directory.FullName;

                if (CompareHelper.Equals(dirName, itemParentDirName))
                {
                    return parentList[parentList.Count - 2] as ILibraryFolder;
                }
            }

            return null;
        }
    }
}
