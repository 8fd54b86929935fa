/*
 * Sets library items to a publishing status before they are published, and can later write their
 * status fields back. Process walks the items in order. For each item it builds a list that sets
 * the configured status field to the configured publishing status. When the item's content type
 * has a before-publish entry, the list also carries that content type's status field and value.
 * The list is then written through the set-field service. Rollback rewrites the same two fields
 * with the int value each item's field list currently holds. Exceptions raised while handling
 * items are logged, not rethrown.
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
    internal class BeforePublishSetFieldService : IBeforePublishSetFieldService
    {
        private readonly ICfgService _cfgService;
        private readonly ISetLibraryItemFieldService _setLibraryItemFieldService;
        private readonly IContentTypeStatusFieldService _contentTypeStatusFieldService;


        //--------------------------------------------------------------
        //Properties
        //--------------------------------------------------------------

        private static Common.Service.ICfgService CfgService => SpringFactoryHelper.GetObject<Common.Service.ICfgService>("CfgService");
        /// <summary>
        /// These collaborators are looked up by name from the Spring object factory on every
        /// access, unlike the three injected fields. CfgService is the factory instance and
        /// _cfgService the injected one, and both are used below.
        /// </summary>
        private static ITargetAttrService TargetAttrService => SpringFactoryHelper.GetObject<Common.Service.ITargetAttrService>("TargetAttrService");
        private static ILibraryItemFieldService LibraryItemFieldService => SpringFactoryHelper.GetObject<Common.Service.ILibraryItemFieldService>("LibraryItemFieldService");

        //--------------------------------------------------------------
        //Constructor
        //--------------------------------------------------------------

        public BeforePublishSetFieldService(ISetLibraryItemFieldService setLibraryItemFieldService, ICfgService cfgService, IContentTypeStatusFieldService contentTypeStatusFieldService)
        {
            _cfgService = cfgService;
            _setLibraryItemFieldService = setLibraryItemFieldService;
            _contentTypeStatusFieldService = contentTypeStatusFieldService;
        }

        //--------------------------------------------------------------
        //Public Methods
        //--------------------------------------------------------------

        public void Process(IList<ILibraryItem> itemList, CancellationToken cancellationToken)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // A token that is already cancelled skips both the log line and all writes.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());
            ProcessAction(itemList, cancellationToken);
        }


        //--------------------------------------------------------------
        //Private Methods
        //--------------------------------------------------------------

        private void ProcessAction(IList<ILibraryItem> itemList, CancellationToken cancellationToken)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            try
            {
                // An exception that escapes the loop, such as a failed configuration lookup in
                // CreateFieldList, is logged here and ends processing of the remaining items.
                ProcessItemList(itemList, cancellationToken);
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            foreach (var libraryItem in itemList)
            {
                // Cancellation is checked before each item, so items handled earlier keep their
                // new values; nothing is undone on cancel.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                ProcessItem(libraryItem);
            }
        }

        private void ProcessItem(ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));

            var fieldList = CreateFieldList(libraryItem);

            SetItemFieldList(libraryItem, fieldList);
        }

        private void SetItemFieldList(ILibraryItem item, IList<ITargetAttr> fieldList)
        {
            // This catch is per item: a failed write is logged and the loop moves on to the next
            // item.
            try
            {
                _setLibraryItemFieldService.SetFieldList(item, fieldList, true);
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private IList<ITargetAttr> CreateFieldList(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, nameof(item));

            // The main status field always comes first. For a content type configured as
            // ("Doc","Status","2"), the list becomes [status field = publishing status, Status =
            // 2].
            var list = new List<ITargetAttr>
            {
                TargetAttrService.Create(GetStatusFieldName(), GetPublishingStatus())
            };

            InitContentTypeStatusFieldList(item, list);

            return list;
        }

        private string GetStatusFieldName()
        {
            return _cfgService.GetSourceStatusFieldName();
        }

        private static int GetPublishingStatus()
        {
            // Read as an int under a fixed key from the factory config service, while the field
            // name comes from the injected one.
            return CfgService.GetAsInt("Workflow.Item.Status.Publishing");
        }

        public void Rollback(IList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            try
            {
                RollbackItemList(itemList);
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private void RollbackItemList(IList<ILibraryItem> itemList)
        {
            // The field name is read once for the whole list rather than per item.
            var fieldName = GetStatusFieldName();

            foreach (var item in itemList)
            {
                RollbackItem(item, fieldName);

                // A second rollback pass covers the content-type status field, when one is
                // configured for the item's content type.
                var tuple = _contentTypeStatusFieldService.GetBeforePublishStatus(item.ContentType);
                if (tuple != null)
                {
                    RollbackItem(item, tuple.Item1);
                }
            }
        }

        private void RollbackItem(ILibraryItem item, string statusFieldName)
        {
            // The item is cast to ILibraryFile to build its field list. An item of another kind
            // throws InvalidCastException, which is caught and logged by Rollback.
            var libraryFile = (ILibraryFile)item;
            var list = LibraryItemFieldService.CreateList(libraryFile);
            var field = LibraryItemFieldService.FindField(list, statusFieldName);
            if (field != null)
            {
                // Only a found field whose value unwraps to an ITargetAttr holding an int is
                // rewritten. A Guid value, which ContentTypeStatusFieldService can produce, leaves
                // the item unchanged, as does a missing field.
                var fieldValue = LibraryItemFieldService.GetFieldValue(field.Value) as ITargetAttr;
                if (fieldValue != null)
                {
                    if (fieldValue.Value is int oldStatus)
                    {
                        var oldFieldList = CreateFieldList(item, statusFieldName, oldStatus);
                        SetItemFieldList(item, oldFieldList);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to the caller's list instead of returning a new one. Nothing is added when the
        /// content type has no before-publish entry.
        /// </summary>
        private void InitContentTypeStatusFieldList(ILibraryItem item, ICollection<ITargetAttr> fieldValueList)
        {
            CheckHelper.CheckNull(item, nameof(item));

            var tuple = _contentTypeStatusFieldService.GetBeforePublishStatus(item.ContentType);
            if (tuple != null)
            {
                fieldValueList.Add(TargetAttrService.Create(tuple.Item1, tuple.Item2));
            }
        }

        /// <summary>
        /// Builds a one-field list for rollback; unlike the other overload it adds no content-type
        /// status field.
        /// </summary>
        private IList<ITargetAttr> CreateFieldList(ILibraryItem item, string fieldName, object value)
        {
            CheckHelper.CheckNull(item, nameof(item));

            var list = new List<ITargetAttr>
            {
                TargetAttrService.Create(fieldName, value)
            };

            return list;
        }
    }
}
