/*
 * Stamps library items after a publish with fields read from configuration: a release timestamp,
 * the current user id for file items, and a status chosen by content type. Process stamps the
 * source items and then the uploaded items, while ProcessCopy stamps only the uploaded items. Each
 * item gets a fresh field list, built in the order timestamp, person, status, and written in one
 * SetFieldList call. A field whose configured name is empty, or whose status lookup returns null,
 * is left out. The configuration, target-attribute and security services are fetched from the
 * container on each use rather than held.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class AfterPublishSetFieldStatusService : IAfterPublishSetFieldStatusService
    {
        private readonly ISetLibraryItemFieldService _setLibraryItemFieldService;
        private readonly IContentTypeStatusFieldService _contentTypeStatusFieldService;

        /// <summary>
        /// Resolved through SpringFactoryHelper on every access, so each field-name lookup asks the
        /// container again; nothing is cached in this class.
        /// </summary>
        private static Qualelio.Client.Common.Service.ICfgService CfgService =>
            SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>(nameof(CfgService));

        private static ITargetAttrService TargetAttrService =>
            SpringFactoryHelper.GetObject<ITargetAttrService>(nameof(TargetAttrService));

        private static ISecurityService SecurityService =>
            SpringFactoryHelper.GetObject<ISecurityService>(nameof(SecurityService));
        
        public AfterPublishSetFieldStatusService(
            ISetLibraryItemFieldService setLibraryItemFieldService,
            IContentTypeStatusFieldService contentTypeStatusFieldService)
        {
            _setLibraryItemFieldService = setLibraryItemFieldService;
            _contentTypeStatusFieldService = contentTypeStatusFieldService;
        }

        public void Process(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            Process(itemList, uploadedItemList, false, token);
        }

        /// <summary>
        /// Copy mode skips the source list, but itemList must still be non-null because
        /// ProcessAction checks both lists before branching.
        /// </summary>
        public void ProcessCopy(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            Process(itemList, uploadedItemList, true, token);
        }

        private void Process(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList,
            bool isCopy,
            CancellationToken token)
        {
            // A cancelled token returns before anything is logged or written.
            if (token.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());
            ProcessAction(itemList, uploadedItemList, isCopy, token);
        }

        private void ProcessAction(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList,
            bool isCopy,
            CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(uploadedItemList, nameof(uploadedItemList));

            // The catch wraps both lists, so an exception thrown while building fields, for
            // example from the configuration or status lookup, stops the current list and skips
            // the uploaded list. Failures inside the field write itself are caught per item in
            // SetItemFieldList and do not stop the loop.
            try
            {
                if (!isCopy)
                {
                    ProcessItemList(itemList, token); 
                }

                ProcessItemList(uploadedItemList, token);
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            foreach (var item in itemList)
            {
                // Cancellation is checked between items; items already written keep their new
                // field values.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                IList<ITargetAttr> fieldList = CreateFieldList(item);
                InitContentTypeStatusFieldList(item, fieldList);
                SetItemFieldList(item, fieldList);
            }
        }

        private void InitContentTypeStatusFieldList(ILibraryItem item, ICollection<ITargetAttr> fieldValueList)
        {
            CheckHelper.CheckNull(item, nameof(item));

            // The status comes back as a pair, Item1 being the field name and Item2 its value;
            // null means the content type has no after-publish status, and the item then gets only
            // the timestamp and person fields.
            var statusField = _contentTypeStatusFieldService.GetAfterPublishStatus(item.ContentType);
            if (statusField != null)
            {
                fieldValueList.Add(TargetAttrService.Create(statusField.Item1, statusField.Item2));
            }
        }

        private IList<ITargetAttr> CreateFieldList(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, nameof(item));

            var fieldList = new List<ITargetAttr>();
            AddTimeStampField(fieldList);

            // Only ILibraryFile items get the person field; every other item kind gets the
            // timestamp and status fields alone.
            if (item is ILibraryFile libraryFile)
            {
                AddPersonField(libraryFile, fieldList);
            }

            return fieldList;
        }

        private void AddPersonField(ILibraryFile libraryFile, IList<ITargetAttr> fieldList)
        {
            CheckHelper.CheckNull(libraryFile, nameof(libraryFile));
            CheckHelper.CheckNull(fieldList, nameof(fieldList));

            var field = TryCreatePersonField(libraryFile);
            if (field != null)
            {
                fieldList.Add(field);
            }
        }

        private static void AddTimeStampField(IList<ITargetAttr> fieldList)
        {
            CheckHelper.CheckNull(fieldList, nameof(fieldList));

            var field = CreateTimestampField();
            if (field != null)
            {
                fieldList.Add(field);
            }
        }

        /// <summary>
        /// Errors while building the person field are logged and turned into null, so the item
        /// still receives its timestamp and status fields.
        /// </summary>
        private ITargetAttr TryCreatePersonField(ILibraryFile libraryFile)
        {
            CheckHelper.CheckNull(libraryFile, nameof(libraryFile));

            try
            {
                return CreatePersonField(libraryFile);
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }

            return null;
        }

        private ITargetAttr CreatePersonField(ILibraryFile libraryFile)
        {
            CheckHelper.CheckNull(libraryFile, nameof(libraryFile));

            var fieldName = GetReleaseInitFieldName();
            // The field value is the id returned by SecurityService for the user running the
            // batch, not the item's author.
            return !string.IsNullOrEmpty(fieldName)
                ? TargetAttrService.Create(fieldName, SecurityService.GetCurrentUserId())
                : null;
        }

        private static ITargetAttr CreateTimestampField()
        {
            var fieldName = GetReleaseTimestampFieldName();
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            // DateTime.Now is local time read once per item, so items in a long run carry slightly
            // different timestamps.
            return TargetAttrService.Create(fieldName, DateTime.Now);
        }

        private static string GetReleaseInitFieldName()
        {
            // A missing key falls back to string.Empty, which the callers treat as switching this
            // field off.
            return CfgService.GetAsString("Workflow.Item.Field.ReleaseInit", string.Empty);
        }

        private static string GetReleaseTimestampFieldName()
        {
            return CfgService.GetAsString("Workflow.Item.Field.ReleaseTimeStamp", string.Empty);
        }

        private void SetItemFieldList(ILibraryItem item, IList<ITargetAttr> fieldList)
        {
            try
            {
                // A failure writing one item is logged and the loop moves on to the next item.
                _setLibraryItemFieldService.SetFieldList(item, fieldList, true, true);
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private static Dictionary<int, int> UserIdDictionary { get; set; } = new Dictionary<int, int>();
    }
}
