/*
 * Writes "published" status values to items after an upload. Uploaded items get the destination
 * status field, plus the source status field when that is a different field. In normal mode, the
 * source items then get the source status as well. ProcessCopy sets the _isCopy field so that
 * every configuration getter returns its copy variant, and Process clears it in finally. Folders,
 * and items that the destination-file helper reports as access-denied, are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class SetItemListStatusService : ISetItemListStatusService
    {
        private readonly ISetLibraryItemFieldService _setLibraryItemFieldService;
        private readonly ICfgService _cfgService;
        /// <summary>
        /// This is true only from ProcessCopy's assignment until Process's finally block. Every
        /// Get* helper reads it to choose a copy or normal setting.
        /// </summary>
        private bool _isCopy;

        private static ITargetAttrService TargetAttrService =>
            SpringFactoryHelper.GetObject<ITargetAttrService>("TargetAttrService");

        public SetItemListStatusService(ISetLibraryItemFieldService setLibraryItemFieldService, ICfgService cfgService)
        {
            _setLibraryItemFieldService = setLibraryItemFieldService;
            _cfgService = cfgService;
        }
        
        public void Process(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(uploadedItemList, nameof(uploadedItemList));
            LogHelper.Info(ToString());

            try
            {
                ProcessItemList(itemList, uploadedItemList, token);
            }
            finally
            {
                // Clearing the flag in finally means that even a failed copy run leaves the next
                // Process call in normal mode.
                _isCopy = false;
            }
        }
        
        public void ProcessCopy(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            _isCopy = true;
            // Process is called after the flag is set, so all of its steps read the copy settings.
            Process(itemList, uploadedItemList, token);
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(uploadedItemList, nameof(uploadedItemList));

            // Uploaded items are updated first. Source items are updated only in normal mode, so a
            // copy run never writes to source items.
            ProcessUploadedItemList(uploadedItemList, token);

            if (!_isCopy)
            {
                ProcessSourceItemList(itemList, token);
            }
        }

        private void ProcessSourceItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            string fieldName = GetStatusFieldNameForSource();
            string fieldValue = GetSourcePublishedStatusId();
            
            // Both the field name and the value must be non-empty; otherwise the source items are
            // left untouched.
            if (!string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(fieldValue))
            {   
                IList<ITargetAttr> fieldList = CreateStatusFieldList(fieldName, fieldValue);

                ProcessItemList(itemList, token, fieldList);
            }
        }

        private void ProcessUploadedItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            string fieldName = GetStatusFieldName();
            string fieldValue = GetPublishedStatusId();

            string fieldNameForSource = GetStatusFieldNameForSource();
            string fieldValueForSource = GetSourcePublishedStatusId();
            
            // If the destination name or value is empty, nothing is written to uploaded items, not
            // even the source field.
            if (!string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(fieldValue))
            {
                IList<ITargetAttr> fieldList = CreateStatusFieldList(fieldName, fieldValue);

                // The source field is added only when its name differs, ignoring case. For
                // example, destination "Status" and source "STATUS" write only the destination
                // value, so the same field is not given two values.
                if (!string.Equals(fieldName, fieldNameForSource, System.StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrEmpty(fieldNameForSource) && !string.IsNullOrEmpty(fieldValueForSource))
                {
                    AddToFieldList(fieldList, fieldNameForSource, fieldValueForSource);
                }

                // The list is iterated through a ToList copy.
                ProcessItemList(itemList.ToList(), token, fieldList);
            }
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token, IList<ITargetAttr> fieldList)
        {
            foreach (ILibraryItem item in itemList)
            {
                // Cancellation is checked before each item, so the items already updated stay
                // updated.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Only files are updated. Folders and items with a destination access-denied error
                // are skipped.
                if (item is ILibraryFile && !DestFileAccessDeniedHelper.IsDestFileAccessDeniedError(item))
                {
                    _setLibraryItemFieldService.SetFieldList(item, fieldList, true, true);
                }
            }
        }
        
        private static IList<ITargetAttr> CreateStatusFieldList(string statusFieldName, string statusId)
        {
            CheckHelper.CheckNull(statusFieldName, nameof(statusFieldName));

            object value;
            
            // The value is typed as a Guid when it parses as one and as an int otherwise. For
            // example, "3" becomes the int 3. A string that is neither makes int.Parse throw
            // FormatException, or OverflowException when it is out of int range.
            if (System.Guid.TryParse(statusId, out var id))
            {
                value = id;
            }
            else
            {
                value = int.Parse(statusId);
            }
            
            return new List<ITargetAttr> { TargetAttrService.Create(statusFieldName, value) };
        }

        private static void AddToFieldList(IList<ITargetAttr> fieldList, string fieldName, string fieldValue)
        {
            CheckHelper.CheckNull(fieldList, nameof(fieldList));
            CheckHelper.CheckNull(fieldName, nameof(fieldName));
            CheckHelper.CheckNull(fieldValue, nameof(fieldValue));

            object value;
            
            // This uses the same Guid-then-int conversion as CreateStatusFieldList, with the same
            // exceptions. The result is appended to the caller's list.
            if (System.Guid.TryParse(fieldValue, out var id))
            {
                value = id;
            }
            else
            {
                value = int.Parse(fieldValue);
            }
            
            fieldList.Add(TargetAttrService.Create(fieldName, value));
        }

        private string GetStatusFieldName()
        {
            // The copy flag chooses the destination field name for the current run.
            if (_isCopy)
            {
                return _cfgService.GetStatusFieldNameForCopy();
            }
            
            return _cfgService.GetStatusFieldName();
        }
        
        private string GetStatusFieldNameForSource()
        {
            // The copy flag chooses the source field name, which is used both for source items and
            // as the extra field on uploaded items.
            if (_isCopy)
            {
                return _cfgService.GetSourceStatusFieldNameForCopy();
            }
            
            return _cfgService.GetSourceStatusFieldName();
        }
        
        private string GetPublishedStatusId()
        {
            // The copy flag chooses the published value that goes with the destination field.
            if (_isCopy)
            {
                return _cfgService.GetStatusValuePublishedForCopy();
            }
            
            return _cfgService.GetStatusValuePublished();
        }
        
        private string GetSourcePublishedStatusId()
        {
            // The copy flag chooses the published value that goes with the source field.
            if (_isCopy)
            {
                return _cfgService.GetSourceStatusValuePublishedForCopy();
            }
            
            return _cfgService.GetSourceStatusValuePublished();
        }
    }
}
