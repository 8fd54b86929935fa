/*
 * Copies field values from a source library item onto a newly placed folder or file. Each copy
 * finds the source through the finder service and builds an ITargetAttr list from the source's
 * fields minus the configured exclusions. It then adds a content-type field, plus extra fields for
 * files, writes the list to the destination, and mirrors the written values into the destination's
 * FieldValueList. Folder copying runs only when a hierarchy root parent content type is
 * configured. It can swap the content type for a configured destination type and reports that
 * through its out flag. Exceptions in either copy are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class CopyFieldListService : ICopyFieldListService
    {
        private readonly ICfgService _cfgService;
        private readonly ISetLibraryItemFieldService _setLibraryItemFieldService;
        private readonly ISourceLibraryItemFinderService _sourceLibraryItemFinderService;


        //--------------------------------------------------------------
        //Propertie
        //--------------------------------------------------------------

        private static ILibraryItemFieldService LibraryItemFieldService => SpringFactoryHelper.GetObject<Common.Service.ILibraryItemFieldService>("LibraryItemFieldService");
        /// <summary>
        /// These services are resolved by name from the Spring object factory on each access.
        /// </summary>
        private static IListContentTypeService ListContentTypeService => SpringFactoryHelper.GetObject<Common.Service.IListContentTypeService>("ListContentTypeService");
        private static ITargetAttrService TargetAttrService => SpringFactoryHelper.GetObject<Common.Service.ITargetAttrService>("TargetAttrService");


        //--------------------------------------------------------------
        //Constructor
        //--------------------------------------------------------------

        public CopyFieldListService(ICfgService cfgService, ISetLibraryItemFieldService setLibraryItemFieldService, ISourceLibraryItemFinderService sourceLibraryItemFinderService)
        {
            _cfgService = cfgService;
            _setLibraryItemFieldService = setLibraryItemFieldService;
            _sourceLibraryItemFinderService = sourceLibraryItemFinderService;
        }

        //--------------------------------------------------------------
        //Methods
        //--------------------------------------------------------------

        public void CopyFolderFieldList(string localPath, ILibraryFolder dstFolder, IReadOnlyList<ILibraryItem> itemList, out bool isContentTypeChanged)
        {
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(dstFolder, nameof(dstFolder));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Set before the early return so the out parameter is assigned on every path.
            isContentTypeChanged = false;

            if (!IsHierarchy())
            {
                return;
            }

            try
            {
                var srcFolder = _sourceLibraryItemFinderService.GetSourceFolder(localPath, itemList);
                if (srcFolder != null)
                {
                    var fieldList = CreateFolderFieldList(srcFolder);
                    // The flag is set before the write, so it stays true if CopyFieldList throws
                    // afterwards.
                    isContentTypeChanged = CheckSingleHierarchyRootTypeList(fieldList, srcFolder);
                    CopyFieldList(fieldList, dstFolder);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private bool CheckSingleHierarchyRootTypeList(IList<ITargetAttr> fieldList, ILibraryFolder srcFolder)
        {
            // An empty or missing destination content type name means the source folder's content
            // type is copied unchanged.
            var changeContentType = _cfgService.GetHierarchyRootParentContentTypeDest();

            if (string.IsNullOrEmpty(changeContentType))
            {
                return false;
            }

            // The name is looked up on the source folder. If no content type of that name exists
            // there, the list is left alone and false is returned.
            var changeContentTypeObj = ListContentTypeService.GetContentTypeByName(srcFolder, changeContentType);
            if (changeContentTypeObj != null)
            {
                // The content_type_id entry added by CreateFolderFieldList is removed first, so
                // the list ends with only the new one.
                RemoveOldContentTypeAttr(fieldList);

                var contentTypeAttr = ListContentTypeService.CreateContentTypeTargetAttr(changeContentTypeObj.Id);
                fieldList.Add(contentTypeAttr);

                return true;
            }

            return false;
        }

        private void RemoveOldContentTypeAttr(IList<ITargetAttr> fieldList)
        {
            foreach (var attr in fieldList)
            {
                if (attr.Name == "content_type_id")
                {
                    // Breaking right after Remove ends the enumeration before it can resume over
                    // the changed list; only the first content_type_id entry is removed.
                    fieldList.Remove(attr);
                    break;
                }
            }
        }

        public void CopyFileFieldList(LocalFileItem localFileItem, IReadOnlyList<ILibraryItem> itemList)
        {
            try
            {
                // The source is matched by the local file path among the given items; no match
                // means nothing is copied.
                var srcFile = _sourceLibraryItemFinderService.GetSourceFile(localFileItem.LocalPath, itemList);
                if (srcFile != null)
                {
                    var fieldList = CreateFileFieldList(srcFile, localFileItem);
                    CopyFieldList(fieldList, localFileItem.LibraryItem);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private bool IsHierarchy()
        {
            // Hierarchy mode is on whenever the root parent content type setting is non-empty.
            return !string.IsNullOrEmpty(_cfgService.GetHierarchyRootParentContentType());
        }

        private void CopyFieldList(IList<ITargetAttr> fieldList, ILibraryItem dstItem)
        {
            CheckHelper.CheckNull(dstItem, nameof(dstItem));

            // A null list is skipped without writing anything.
            if (fieldList != null)
            {
                _setLibraryItemFieldService.SetFieldList(dstItem, fieldList, false);

                // This runs only after SetFieldList returns; if that call throws, FieldValueList
                // is left untouched.
                UpdateFieldValueList(fieldList, dstItem);
            }
        }

        private void UpdateFieldValueList(IList<ITargetAttr> fieldList, ILibraryItem dstItem)
        {
            foreach (var field in fieldList)
            {
                if (field.Value != null)
                {
                    // Only names already present in the dictionary are updated, so no new keys are
                    // added; fields with null values are skipped.
                    if (dstItem.FieldValueList.ContainsKey(field.Name))
                    {
                        // A value that is itself an ITargetAttr is unwrapped one level, and the
                        // result is stored as its string form.
                        var value = field.Value is ITargetAttr attr ? attr.Value : field.Value;
                        dstItem.FieldValueList[field.Name] = value.ToString();
                    }
                }
            }
        }

        private IList<ITargetAttr> CreateFileFieldList(ILibraryFile srcFile, LocalFileItem localFileItem)
        {
            // The list is ordered as copied source fields, then the content type field if enabled,
            // then the source GUID field for PDFs.
            var attrList = CreateItemFieldList(srcFile, localFileItem.SheetList);
            AddContentTypeField(attrList, srcFile);
            AddSourceGuidFieldForPdf(attrList, srcFile, localFileItem);

            return attrList;
        }

        private void AddSourceGuidFieldForPdf(IList<ITargetAttr> attrList, ILibraryItem srcItem, LocalFileItem localFileItem)
        {
            CheckHelper.CheckNull(attrList, nameof(attrList));
            CheckHelper.CheckNull(srcItem, nameof(srcItem));

            // Only a local file with a .pdf extension gets the source UniqueId, and only when a
            // field name for it is configured.
            if (!IOHelper.IsExtEqual(localFileItem.LocalPath, ".pdf"))
            {
                return;
            }

            var fieldName = _cfgService.GetSourceGuidFieldName();
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }

            var targetAttr = TargetAttrService.Create(fieldName, srcItem.UniqueId);
            attrList.Add(targetAttr);
        }

        private void AddContentTypeField(IList<ITargetAttr> attrList, ILibraryItem srcItem)
        {
            CheckHelper.CheckNull(attrList, nameof(attrList));
            CheckHelper.CheckNull(srcItem, nameof(srcItem));

            if (!_cfgService.GetContentTypeEnabled())
            {
                return;
            }

            var attrName = "content_type_id";
            // Unlike folders, a file's content type id goes through the configuration's mapping
            // before being written.
            var targetAttr = TargetAttrService.Create(attrName, _cfgService.GetContentTypeFieldValue(srcItem.ContentTypeId));
            attrList.Add(targetAttr);
        }

        private IList<ITargetAttr> CreateFolderFieldList(ILibraryFolder srcFolder)
        {
            var attrList = CreateItemFieldList(srcFolder);
            AddFolderContentTypeField(attrList, srcFolder);

            return attrList;
        }

        private IList<ITargetAttr> CreateItemFieldList(ILibraryItem srcItem, List<SheetItem> sheetList = null)
        {
            var attrList = new List<ITargetAttr>();
            var fieldList = LibraryItemFieldService.CreateList(srcItem);
            // The exclusion list is read once and applied to every field of the source.
            var exclude = _cfgService.GetCopyFieldExcludeList();

            foreach (var field in fieldList)
            {
                if (LibraryItemFieldService.IsIncludeField(field.Field, exclude))
                {
                    AddFieldToList(attrList, field, sheetList);
                }
            }

            return attrList;
        }

        private static void AddFolderContentTypeField(IList<ITargetAttr> attrList, ILibraryItem srcItem)
        {
            CheckHelper.CheckNull(attrList, nameof(attrList));
            CheckHelper.CheckNull(srcItem, nameof(srcItem));

            var attrName = "content_type_id";
            // The folder's own content type id is copied as is, without the mapping used for
            // files.
            var targetAttr = TargetAttrService.Create(attrName, srcItem.ContentTypeId);
            attrList.Add(targetAttr);
        }

        private static void AddFieldToList(IList<ITargetAttr> attrList, ILibraryItemField field, List<SheetItem> sheetList)
        {
            var name = field.Field.InternalName;

            // Field values are unwrapped through the field service before any splitting.
            var value = LibraryItemFieldService.GetFieldValue(field.Value);

            // With exactly one sheet, a string value is split into parts and the part at that
            // sheet's OrderIndex is kept. For example, three parts with OrderIndex 1 keeps the
            // second part, while OrderIndex 3 keeps the full string. With no sheets or several,
            // the value is copied whole.
            if (sheetList != null && sheetList.Count == 1)
            {
                if (value is string values)
                {
                    var stringValues = LibraryItemFieldService.SplitMultiValueString(values);
                    if (sheetList[0].OrderIndex < stringValues.Length)
                    {
                        value = stringValues[sheetList[0].OrderIndex];
                    }
                }
            }

            var targetAttr = TargetAttrService.Create(name, value);
            attrList.Add(targetAttr);
        }
    }
}
