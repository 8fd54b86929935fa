/*
 * Decides whether library items may be processed, using configuration for status fields, extra
 * extensions and parent rules. The Is methods return a flag, while the Check methods throw
 * InvalidAddFromQualelioException with a reason so that an add can be rejected. Extensions are
 * compared, ignoring case, against a list built once at construction. Status checks read a lookup
 * field of the item and compare its value with configured values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    public class ItemValidationService : IItemValidationService
    {
        private readonly ICfgService _cfgService;
        private readonly IReadOnlyList<string> _validExtensionList;
        private readonly IItemParentService _itemParentService;

        private static ILibraryItemFieldService LibraryItemFieldService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryItemFieldService>("LibraryItemFieldService"); }
        }

        public ItemValidationService(ICfgService cfgService,
            IItemParentService itemParentService)
        {
            _cfgService = cfgService;
            _itemParentService = itemParentService;
            // Built once here, so extensions added to configuration later are not seen by this
            // instance.
            _validExtensionList = CreateValidExtensionList();
        }

        public bool IsValidExtension(string path)
        {
            CheckHelper.CheckNull(path, "path");

            var ext = Path.GetExtension(path);
            // Path.GetExtension keeps the dot, so drawing.DWG yields .DWG and matches .dwg; a path
            // with no extension is invalid.
            return !string.IsNullOrEmpty(ext) &&
                   _validExtensionList.Any(ex => string.Equals(ext, ex, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsPublishedStatus(LibraryItemViewModel item)
        {
            CheckHelper.CheckNull(item, "item");

            // With the status check disabled nothing counts as published, while IsValidStatus then
            // treats every item not already Published as valid.
            if (!_cfgService.IsStatusFieldCheckEnabled())
            {
                return false;
            }

            var statusValue = _cfgService.GetSourceStatusValuePublished();
            var statusFieldName = _cfgService.GetSourceStatusFieldName();
            return item.LibraryItem.FieldValueList.ContainsKey(statusFieldName) &&
                   CheckStatusValue(item.LibraryItem, statusFieldName, new[] {statusValue});
        }

        public bool IsValidStatus(LibraryItemViewModel item)
        {
            CheckHelper.CheckNull(item, "item");

            // An item whose view-model status is already Published is never valid, whatever its
            // field says.
            if (item.Status == LibraryItemStatus.Published)
            {
                return false;
            }

            if (!_cfgService.IsStatusFieldCheckEnabled())
            {
                return true;
            }

            var statusFieldName = _cfgService.GetSourceStatusFieldName();
            var statusValueList = _cfgService.GetStatusValueListApproved();
            return item.LibraryItem.FieldValueList.ContainsKey(statusFieldName) &&
                   CheckStatusValue(item.LibraryItem, statusFieldName, statusValueList);
        }

        private bool CheckStatusValue(ILibraryItem item, string statusFieldName,
            IReadOnlyList<string> statusValueList)
        {
            CheckHelper.CheckNull(item, "item");
            // Direct cast: an item that is not an ILibraryFile throws InvalidCastException here
            // rather than returning false.
            var libraryFile = (ILibraryFile) item;

            var fieldList = LibraryItemFieldService.CreateList(libraryFile);

            var field = LibraryItemFieldService.FindField(fieldList, statusFieldName);
            if (field == null)
            {
                return false;
            }
            var value = LibraryItemFieldService.GetFieldValue(field.Value);

            // Only ITargetAttr values are compared: their Value is turned into text and matched
            // ignoring case. A null Value or any other value type gives false.
            if (value is ITargetAttr)
            {
                var targetAttrValue = (ITargetAttr) value;
                var lookupId = targetAttrValue.Value?.ToString();
                return statusValueList.Any(s => s.Equals(lookupId, StringComparison.OrdinalIgnoreCase));
            }
            return false;
        }

        public void CheckParentContentType(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            var hierarchyRoot = _cfgService.GetHierarchyRootParentContentType();
            var parentList = _itemParentService.GetParentList(item);

            // Skipped when no hierarchy root is configured. Otherwise at least one parent must
            // have that content type, and an item with no parents fails, since All on an empty
            // list is true.
            if (!string.IsNullOrEmpty(hierarchyRoot) &&
                parentList.All(
                    p => !string.Equals(p.ContentType, hierarchyRoot, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.HierarchyRootParentCheck);
            }
        }

        public void CheckValidExtension(string path)
        {
            CheckHelper.CheckNull(path, "path");

            var ext = Path.GetExtension(path);

            // && binds tighter than ||, so a missing extension always throws, and an unlisted
            // extension throws only when processing of invalid extensions is off.
            if (string.IsNullOrEmpty(ext) ||
                !_cfgService.GetProcessItemInvalidExtension() && _validExtensionList.All(
                    ex => !string.Equals(ext, ex, StringComparison.OrdinalIgnoreCase)
                    ))
            {
                throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.UnsupportedExtension);
            }
        }

        public void CheckParent(
            IList<LibraryItemViewModel> itemList,
            ILibraryItem libraryItem
            )
        {
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(libraryItem, "libraryItem");

            // Applies only when target paths are built automatically and the target list is not
            // empty. The last parent of the new item must match the last parent of the first
            // listed item by server path, with case counting. Last throws if either parent list is
            // empty.
            if (_cfgService.IsTargetPathAutoConstructed() && itemList.Count > 0)
            {
                var newParent = _itemParentService.GetParentList(libraryItem).Last();
                var parent = _itemParentService.GetParentList(itemList[0].LibraryItem).Last();
                if (!string.Equals(newParent.ServerRelativePath, parent.ServerRelativePath))
                {
                    throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.CheckParent);
                }
            }
        }

        public IReadOnlyList<string> CreateValidExtensionList()
        {
            var validExtList = new List<string> {".dwg", ".pdf"};
            // RemoveEmptyEntries drops the empty piece after each trailing comma, giving ten
            // built-in extensions before the configured ones are appended.
            validExtList.AddRange(".rtf,.doc,.docx,.docm,.dot,".Split(",".ToCharArray(),
                StringSplitOptions.RemoveEmptyEntries));
            validExtList.AddRange(".xls,.xlsx,.xlsm,".Split(",".ToCharArray(),
                StringSplitOptions.RemoveEmptyEntries));
            validExtList.AddRange(_cfgService.GetValidExtensionList());
            return validExtList;
        }
    }
}
