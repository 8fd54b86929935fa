/*
 * Uploads the local copy of each library file in a batch back into the file's parent folder and,
 * when configuration asks for it, writes QR-code fields onto the file: a checkbox, a link text and
 * a print status. Process walks the list and checks for cancellation between items. For each file,
 * the code checks the file out, uploads it, reads it again and sets its fields, then checks it in
 * from a finally block. Errors during one file's upload and field update are logged, and the loop
 * goes on. Check-out, field setting and check-in are all gated by the same configuration test,
 * IsSetFieldListRequired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    class AddListItemService : IAddListItemService
    {
        private readonly ICfgService _cfgService;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;
        private readonly IQrCodeTextService _qrCodeTextService;

        private readonly IAddItemService _addItemService;

        /// <summary>
        /// Each of these properties asks SpringFactoryHelper for the named object on every access;
        /// the class keeps no reference to them.
        /// </summary>
        private static ILibraryService LibraryService => SpringFactoryHelper.GetObject<ILibraryService>("LibraryService");
        private static IFileLibraryService FileLibraryService => SpringFactoryHelper.GetObject<IFileLibraryService>("FileLibraryService");

        private static IItemExtService ItemExtService => SpringFactoryHelper.GetObject<IItemExtService>("ItemExtService");

        private static ILibraryItemIdService LibraryItemIdService => SpringFactoryHelper.GetObject<ILibraryItemIdService>("LibraryItemIdService");

        private static ITargetAttrService TargetAttrService => SpringFactoryHelper.GetObject<ITargetAttrService>("TargetAttrService");

        private static ILibraryFileCheckOutStateService LibraryFileCheckOutStateService => SpringFactoryHelper.GetObject<ILibraryFileCheckOutStateService>("LibraryFileCheckOutStateService");

        public AddListItemService(ICfgService cfgService, IBatchProcessItemLocalPathService itemLocalPathService, IQrCodeTextService qrCodeTextService, IAddItemService addItemService)
        {
            _cfgService = cfgService;
            _itemLocalPathService = itemLocalPathService;
            _qrCodeTextService = qrCodeTextService;
            _addItemService = addItemService;
        }

        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Returns before touching any item if cancellation was already requested.
            if (token.IsCancellationRequested)
            {
                return;
            }

            ProcessItemList(itemList, token);
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Cancellation is checked only between items, so a file already being processed
            // finishes; items after it are left untouched.
            foreach (var item in itemList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                ProcessItem(item);
            }
        }

        private void ProcessItem(ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));

            var localPath = _itemLocalPathService.Get(libraryItem);
            // The cast is outside the per-file try block, so an item that is not an ILibraryFile
            // throws InvalidCastException out of Process and ends the rest of the batch.
            ProcessItem(localPath, (ILibraryFile)libraryItem);
        }

        private void ProcessItem(string localPath, ILibraryFile file)
        {
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(file, nameof(file));

            // The id is created before the try so that the finally block can check the file in
            // even when the upload or field setting fails.
            var itemId = LibraryItemIdService.CreateByLibraryItem(file);
            try
            {
                ProcessItem(localPath, file, itemId);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so one failed file does not stop the
                // rest of the list.
                LogHelper.Error(ex);
            }
            finally
            {
                CheckInFile(itemId);
            }
        }

        private void CheckInFile(ILibraryItemId itemId)
        {
            CheckHelper.CheckNull(itemId, nameof(itemId));

            // Uses the same test as CheckOut. The file is fetched again by id instead of reusing
            // an earlier instance, and both text arguments to CheckIn are empty.
            if (IsSetFieldListRequired())
            {
                var libraryFile = LibraryService.Get(itemId);
                FileLibraryService.CheckIn(libraryFile, string.Empty, string.Empty);
            }
        }

        private void ProcessItem(string localPath, ILibraryFile file, ILibraryItemId itemId)
        {
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(file, nameof(file));
            CheckHelper.CheckNull(itemId, nameof(itemId));

            CheckOut( file, itemId);

            // The upload target is the folder that holds the file: the parent of its
            // server-relative path, on the file's own site.
            var parentUrl = UriHelper.CreateParentUrl(file.ServerRelativePath);
            var folder = LibraryService.GetFolder(file.Site, parentUrl);
            _addItemService.AddFile(folder, localPath);

            // The file is fetched again after AddFile, so the field values below are built from
            // the item as it stands after the upload, not from the instance passed in.
            file = LibraryService.Get(itemId);

            if (IsSetFieldListRequired())
            {
                SetFieldList(file);
            }

        }

        /// <summary>
        /// Builds the attributes in the order checkbox, link, status and writes them in a single
        /// SetFieldList call. If configuration has not changed since IsSetFieldListRequired
        /// returned true, at least one attribute is added.
        /// </summary>
        private void SetFieldList(ILibraryFile  file)
        {
            CheckHelper.CheckNull(file, nameof(file));
            var itemId = LibraryItemIdService.CreateByLibraryItem(file);
            var targetAttrList = new List<ITargetAttr>();

            AddCheckBoxQrField(targetAttrList);

            AddQrLinkField( file, targetAttrList);

            if (_cfgService.IsQrCodeStatusEnabled())
            {
                //set qr code print status filed
                AddStatusField(file, targetAttrList);
            }

            ItemExtService.SetFieldList(itemId, targetAttrList);
        }

        private  void AddStatusField( ILibraryFile file, List<ITargetAttr> targetAttrList)
        {
            CheckHelper.CheckNull(targetAttrList, nameof(targetAttrList));
            var name = _cfgService.GetStatusFieldName();
            var value = GetQrCodePrintStatus(file);
            var targetAttr = TargetAttrService.NewTargetAttr();
            targetAttr.Name = name;
            targetAttr.Value = value;
            targetAttrList.Add(targetAttr);
        }

        /// <summary>
        /// Skipped when no link field name is configured; otherwise the value is the text that
        /// IQrCodeTextService creates for this file.
        /// </summary>
        private void AddQrLinkField(ILibraryFile file,  IList<ITargetAttr> targetAttrList)
        {
            CheckHelper.CheckNull(targetAttrList, nameof(targetAttrList));

            var name = _cfgService.GetQrLinkFieldStaticName();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            var value = _qrCodeTextService.CreateQrCodeText(file);
            var targetAttr = TargetAttrService.NewTargetAttr();
            targetAttr.Name = name;
            targetAttr.Value = value;
            targetAttrList.Add(targetAttr);
        }

        /// <summary>
        /// Skipped when no checkbox field name is configured; when present, the field is always set
        /// to true.
        /// </summary>
        private void AddCheckBoxQrField(IList<ITargetAttr> targetAttrList)
        {
            CheckHelper.CheckNull(targetAttrList, nameof(targetAttrList));

            var name = _cfgService.GetCheckBoxQrFieldStaticName();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            var targetAttr = TargetAttrService.NewTargetAttr();
            targetAttr.Name = name;
            targetAttr.Value = true;
            targetAttrList.Add(targetAttr);
        }

        /// <summary>
        /// Chooses the print-status value to write. An empty print list gives the default print
        /// value. A list with exactly one entry returns that entry whatever the current status is.
        /// A longer list is treated as pairs matched against the file's current status field. The
        /// default is also returned when that field is absent or its value is not an ITargetAttr.
        /// </summary>
        private string GetQrCodePrintStatus(ILibraryFile libraryFile)
        {
            CheckHelper.CheckNull(libraryFile, nameof(libraryFile));

            var printList = _cfgService.GetQrCodeStatusValuePrintList();
            if (printList.Count > 0)
            {
                if (printList.Count == 1)
                {
                    return printList[0];
                }

                var name = _cfgService.GetStatusFieldName();
                var itemId = LibraryItemIdService.CreateByLibraryItem(libraryFile);
                var targetAttr = ItemExtService.GetFieldList(itemId).FirstOrDefault(f => f.Name == name);

                if (null != targetAttr)
                {
                    if (targetAttr.Value is ITargetAttr namedObj)
                    {
                        var status = NamedObject.Create(namedObj);
                        return GetQrCodePrintStatus(printList, status);
                    }
                }
            }

            return _cfgService.GetStatusValuePrint();
        }

        /// <summary>
        /// printList holds pairs: each even index is a library status value, and the odd index
        /// after it is the print status to write. For example, with Draft, Draft printed, Approved,
        /// Printed and a current status of Approved, i=0 misses, i=2 matches, and Printed is
        /// returned. The loop stops before Count - 1, so an unpaired last entry is never compared.
        /// With no match, the default print value is returned.
        /// </summary>
        private  string GetQrCodePrintStatus(IList<string> printList, NamedObject status)
        {
            // A null status value becomes a null string, which is passed to CompareHelper.Equals
            // unchanged.
            var libStatusValue = (status.Value)?.ToString();

            for (int i = 0; i < printList.Count - 1; i = i + 2)
            {
                if (CompareHelper.Equals(printList[i], libStatusValue))
                {
                    return printList[i + 1];
                }
            }

            return _cfgService.GetStatusValuePrint();
        }

        /// <summary>
        /// True when the status field is enabled or either static field name is configured;
        /// configuration is read again on every call.
        /// </summary>
        private  bool IsSetFieldListRequired()
        {
            return _cfgService.IsQrCodeStatusEnabled() || !string.IsNullOrEmpty(_cfgService.GetCheckBoxQrFieldStaticName()) || !string.IsNullOrEmpty(_cfgService.GetQrLinkFieldStaticName());
        }
        
        /// <summary>
        /// Checks out only when fields will be written and the file is not already checked out. A
        /// file that was already checked out is not checked out again, but CheckInFile still checks
        /// it in afterwards. The exclusive hold is released in the finally block whether or not
        /// CheckOut succeeds, and any exception still reaches the caller's catch.
        /// </summary>
        private void CheckOut(ILibraryFile file, IItemId itemId)
        {
            CheckHelper.CheckNull(file, nameof(file));
            CheckHelper.CheckNull(itemId, nameof(itemId));

            if (IsSetFieldListRequired() && !LibraryFileCheckOutStateService.IsCheckOut(file))
            {
                try
                {
                    ItemExtService.CheckOutExclusive(itemId);
                    FileLibraryService.CheckOut(file);
                }
                finally
                {
                    ItemExtService.UndoCheckOutExclusive(itemId);
                }
            }
        }
    }
}
