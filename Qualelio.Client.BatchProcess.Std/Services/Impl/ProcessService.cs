/*
 * Publishing here is an ordered list of deferred actions, each paired with a label key, which is
 * handed to the progress action service to run against a parent window. Process resets the per-run
 * state and builds the list from configuration. That state is the uploaded item and folder lists,
 * the local storage subfolders and the field-setting service. The list then runs in a fixed order:
 * temp cleanup, optional before-publish status, retrieval and external processing, publishing to
 * the chosen target, an optional copy publish, and a final commit of item fields. Rollback builds
 * a separate, shorter list that only undoes the before-publish status step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Autofac.Entities;
using Qualelio.Client.Common.Util;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// Service for execute publish process.
    /// </summary>
    class ProcessService : IProcessService, ISingletonService
    {
        readonly IProgressActionService _progressActionService;
        readonly ILocalStorageRootPathService _localStorageRootPathService;
        readonly IProcessCfgService _processCfgService;
        readonly IRemoveTempFileListService _removeTempFileListService;
        readonly IBeforePublishSetFieldService _beforePublishSetField;
        readonly IGetItemListService _getItemListService;
        readonly IExternalAppItemListService _externalAppItemListService;
        readonly IRemoveSourceService _removeSourceService;
        readonly IAddToDiskListService _addToDiskListService;
        readonly IAddItemListService _addItemListService;
        readonly IAddReferenceItemListService _addReferenceItemListService;
        readonly IAfterPublishSetFieldStatusService _afterPublishSetFieldStatus;
        readonly ISetItemListStatusService _setItemListStatusService;
        readonly IRenameItemListService _renameItemListService;
        readonly ISetLibraryItemFieldService _setLibraryItemFieldService;
        readonly ICopyItemListService _copyItemListService;
        readonly ISyncAttrItemListService _syncAttrItemListService;

        ICfgService _cfgService;

        /// <summary>
        /// Output of the primary Qualelio publish: passed to the add step and then to the
        /// reference, workflow, status and rename steps. The instance is registered as a singleton,
        /// so these lists live across runs and are reset at the start of each Process call.
        /// </summary>
        readonly List<ILibraryFolder> _uploadedFolderList = new List<ILibraryFolder>();
        readonly List<ILibraryItem> _uploadedItemList = new List<ILibraryItem>();

        /// <summary>
        /// Counterparts of the lists above, used only by the copy publish steps, so copy results
        /// never mix with the primary ones.
        /// </summary>
        readonly List<ILibraryFolder> _uploadedFolderListCopy = new List<ILibraryFolder>();
        readonly List<ILibraryItem> _uploadedItemListCopy = new List<ILibraryItem>();

        public ProcessService(ILocalStorageRootPathService localStorageRootPathService
                            , IProcessCfgService processCfgService
                            , IRemoveTempFileListService removeTempFileListService
                            , IBeforePublishSetFieldService beforePublishSetField
                            , IGetItemListService getItemListService
                            , IExternalAppItemListService externalAppItemListService
                            , IRemoveSourceService removeSourceService
                            , IAddToDiskListService addToDiskListService
                            , IProgressActionService progressActionService
                            , IAddItemListService addItemListService
                            , IAddReferenceItemListService addReferenceItemListService
                            , IAfterPublishSetFieldStatusService afterPublishSetFieldStatus
                            , ISetItemListStatusService setItemListStatusService
                            , IRenameItemListService renameItemListService
                            , ISetLibraryItemFieldService setLibraryItemFieldService
                            , ICfgService cfgService
                            , ICopyItemListService copyItemListService
                            , ISyncAttrItemListService syncAttrItemListService)
        {
            _localStorageRootPathService = localStorageRootPathService;
            _removeTempFileListService = removeTempFileListService;
            _beforePublishSetField = beforePublishSetField;
            _getItemListService = getItemListService;
            _externalAppItemListService = externalAppItemListService;
            _removeSourceService = removeSourceService;
            _addToDiskListService = addToDiskListService;
            _progressActionService = progressActionService;
            _addItemListService = addItemListService;
            _addReferenceItemListService = addReferenceItemListService;
            _afterPublishSetFieldStatus = afterPublishSetFieldStatus;
            _setItemListStatusService = setItemListStatusService;
            _processCfgService = processCfgService;
            _renameItemListService = renameItemListService;
            _setLibraryItemFieldService = setLibraryItemFieldService;
            _cfgService = cfgService;
            _copyItemListService = copyItemListService;
            _syncAttrItemListService = syncAttrItemListService;
        }

        /// <summary>
        /// The returned folder list is the shared field itself, not a snapshot, so a caller keeping
        /// it will see it cleared by the next Process call.
        /// </summary>
        public async Task<IList<ILibraryFolder>> Process(Window parentWindow, IList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(parentWindow, "parentWindow");
            CheckHelper.CheckNull(itemList, "itemList");

            // Both the primary and the copy subfolders are initialized on every run, even when
            // copy publishing is disabled in configuration.
            InitLocalFolderRootSubFolder();
            // These are cleared before the action list is built, because the lambdas capture these
            // same list instances and the singleton would otherwise carry over results from an
            // earlier run.
            _uploadedFolderList.Clear();
            _uploadedItemList.Clear();
            _uploadedFolderListCopy.Clear();
            _uploadedItemListCopy.Clear();

            // Starts collecting item field changes for this run; the matching Commit is queued
            // near the end of the action list, after all publishing steps.
            _setLibraryItemFieldService.Init(true);

            // The progress service receives the source and the actions receive its token, so a
            // cancel raised through the progress service reaches every step that checks the token.
            var cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;

            // Building the list only creates lambdas; nothing runs until the progress service
            // invokes them in order.
            var actionList = CreateActionList(itemList, token);
            await _progressActionService.Process(parentWindow, actionList, cancellationTokenSource);

            return _uploadedFolderList;
        }

        /// <summary>
        /// Example with target Qualelio, editable true, sync off, all workflow and reference flags
        /// off, no rename required and no copy: the list is delete temp, get, external execute,
        /// publish, commit, delete temp, six actions in total.
        /// </summary>
        IReadOnlyList<KeyValuePair<System.Action, string>> CreateActionList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            // When the key is missing the enum default is used; a value that is neither Qualelio
            // nor LocalDisk adds no publish step, while the other steps are still queued.
            var target = _processCfgService.Get("cfg.process.std.publish.target", default(PublishTarget));
            var isEditable = _processCfgService.GetAsBool("cfg.process.std.publish.editable", true);
            var isSyncAttr = _processCfgService.GetAsBool("cfg.process.std.publish.sync.attr", false);

            var actionList = new List<KeyValuePair<System.Action, string>>();

            // Temp files are cleared both before the first and after the last step, so each run
            // starts and ends without leftover temporary files.
            actionList.Add(new KeyValuePair<System.Action, string>(() => _removeTempFileListService.Process(), "publish.delete.temp"));

            // The before-publish status step is added only when the flag is on and the target is
            // Qualelio; the same two conditions gate its rollback in CreateRollbackActionList.
            if (_cfgService.GetAsBool("App.BatchPublishManager.Item.Workflow.IsBeforePublishStatusEnabled", false))
            {
                if (target == PublishTarget.Qualelio)
                {
                    actionList.Add(new KeyValuePair<System.Action, string>(() => _beforePublishSetField.Process(itemList, token), "publish.workflow.before"));
                }
            }

            if (isSyncAttr)
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _syncAttrItemListService.Process(itemList, token), "publish.itemList.sync.attr"));
            }

            // Retrieval precedes external processing, and both precede any publish step, which
            // works on the result of these two steps.
            actionList.Add(new KeyValuePair<System.Action, string>(() => _getItemListService.Process(itemList, token), "publish.itemList.get"));
            actionList.Add(new KeyValuePair<System.Action, string>(() => _externalAppItemListService.Process(itemList, token), "publish.external.execute"));

            // Only when items are not editable is a source removal step queued, after retrieval
            // and external processing. It reuses the temp-delete label key.
            if (isEditable == false)
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _removeSourceService.Process(itemList, token), "publish.delete.temp"));
            }

            if (target == PublishTarget.Qualelio)
            {
                AddPublishToQualelioActionList(actionList, itemList, token);
            }
            else if (target == PublishTarget.LocalDisk)
            {
                AddPublishToDiskActionList(actionList, itemList, token);
            }

            // The copy publish is queued after the primary publish, so the primary uploaded lists
            // are already populated by the time the copy steps run.
            AddActionListForCopy(actionList, itemList, token);
            
            actionList.Add(new KeyValuePair<System.Action, string>(() => _setLibraryItemFieldService.Commit(), "publish.commit.item.properties"));

            actionList.Add(new KeyValuePair<System.Action, string>(() => _removeTempFileListService.Process(), "publish.delete.temp"));

            return actionList;
        }

        /// <summary>
        /// The copy uses its own target key, so the copy can go to a different target than the
        /// primary publish, for example primary to Qualelio and copy to local disk.
        /// </summary>
        void AddActionListForCopy(List<KeyValuePair<System.Action, string>> actionList, IList<ILibraryItem> itemList, CancellationToken token)
        {
            var isCopy = _processCfgService.GetAsBool("cfg.process.std.publish.copy.create", false);
            if (!isCopy)
            {
                return;
            }

            var target = _processCfgService.Get("cfg.process.std.publish.target.copy", default(PublishTarget));
            if (target == PublishTarget.Qualelio)
            {
                AddPublishCopyToQualelioActionList(actionList, itemList, token);
            }
            else if (target == PublishTarget.LocalDisk)
            {
                AddPublishCopyToDiskActionList(actionList, itemList, token);
            }
        }

        void AddPublishToQualelioActionList(List<KeyValuePair<System.Action, string>> actionList, IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(actionList, "actionList");
            CheckHelper.CheckNull(itemList, "itemList");

            // ToList runs when the action runs, so the add step gets a new list object while the
            // later steps receive the original itemList.
            actionList.Add(new KeyValuePair<System.Action, string>(() => _addItemListService.Process(itemList.ToList(), _uploadedItemList, _uploadedFolderList, token), "publish.itemList.publish"));
            // Configuration flags here are read while the list is built, not when the actions run;
            // a change made mid-run does not add or remove steps.
            if (_cfgService.GetAsBool("App.BatchPublishManager.Item.Reference.IsAdd", false))
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _addReferenceItemListService.Process(itemList, _uploadedItemList, token), "publish.itemList.reference.add"));
            }

            if (_cfgService.GetAsBool("App.BatchPublishManager.Item.Workflow.IsAfterPublishStatusEnabled", false))
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _afterPublishSetFieldStatus.Process(itemList, _uploadedItemList, token), "publish.workflow.after"));
            }

            if (_cfgService.GetAsBool("App.BatchPublishManager.Item.Workflow.IsSetPublishedStatusEnabled", false))
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _setItemListStatusService.Process(itemList, _uploadedItemList, token), "publish.itemList.status.set"));
            }

            // The rename step is the last Qualelio step and depends on IsProcessRequired at build
            // time; the copy path has no rename step.
            if (_renameItemListService.IsProcessRequired)
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _renameItemListService.Process(itemList, _uploadedItemList, token), "publish.itemList.rename"));
            }
        }

        /// <summary>
        /// A copy is created first, and then the items are added through the ProcessCopy variants
        /// with the copy lists. Each flag is read under a key derived by CreateNameForCopy, so copy
        /// behaviour is configured separately from the primary publish.
        /// </summary>
        void AddPublishCopyToQualelioActionList(List<KeyValuePair<System.Action, string>> actionList, IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(actionList, "actionList");
            CheckHelper.CheckNull(itemList, "itemList");

            actionList.Add(new KeyValuePair<System.Action, string>(() => _copyItemListService.Process(token), "publish.itemList.copy.create"));
            actionList.Add(new KeyValuePair<System.Action, string>(() => _addItemListService.ProcessCopy(itemList.ToList(), _uploadedItemListCopy, _uploadedFolderListCopy, token), "publish.itemList.publish"));
            if (_cfgService.GetAsBool(_cfgService.CreateNameForCopy("App.BatchPublishManager.Item.Reference.IsAdd"), false))
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _addReferenceItemListService.ProcessCopy(itemList, _uploadedItemListCopy, token), "publish.itemList.reference.add"));
            }

            if (_cfgService.GetAsBool(_cfgService.CreateNameForCopy("App.BatchPublishManager.Item.Workflow.IsAfterPublishStatusEnabled"), false))
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _afterPublishSetFieldStatus.ProcessCopy(itemList, _uploadedItemListCopy, token), "publish.workflow.after"));
            }

            if (_cfgService.GetAsBool(_cfgService.CreateNameForCopy("App.BatchPublishManager.Item.Workflow.IsSetPublishedStatusEnabled"), false))
            {
                actionList.Add(new KeyValuePair<System.Action, string>(() => _setItemListStatusService.ProcessCopy(itemList, _uploadedItemListCopy, token), "publish.itemList.status.set"));
            }
        }

        /// <summary>
        /// Disk publishing is a single step and does not touch the uploaded item or folder lists,
        /// so Process returns an empty folder list for this target.
        /// </summary>
        void AddPublishToDiskActionList(List<KeyValuePair<System.Action, string>> actionList, IList<ILibraryItem> itemList, CancellationToken token)
        {
            actionList.Add(new KeyValuePair<System.Action, string>(() => _addToDiskListService.Process(itemList, token), "publish.itemList.publish"));
        }

        /// <summary>
        /// Mirrors the Qualelio copy path: create the copy, then write it to disk through
        /// ProcessCopy.
        /// </summary>
        void AddPublishCopyToDiskActionList(List<KeyValuePair<System.Action, string>> actionList, IList<ILibraryItem> itemList, CancellationToken token)
        {
            actionList.Add(new KeyValuePair<System.Action, string>(() => _copyItemListService.Process(token), "publish.itemList.copy.create"));
            actionList.Add(new KeyValuePair<System.Action, string>(() => _addToDiskListService.ProcessCopy(itemList, token), "publish.itemList.publish"));
        }

        void InitLocalFolderRootSubFolder()
        {
            _localStorageRootPathService.InitLocalStorageRootSubFolderPath();
            _localStorageRootPathService.InitLocalStorageRootSubFolderPathForCopy();
        }

        /// <summary>
        /// Unlike Process, no cancellation token source is passed, so rollback steps cannot be
        /// cancelled through the progress service.
        /// </summary>
        public async Task Rollback(Window parentWindow, IList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(parentWindow, "parentWindow");
            CheckHelper.CheckNull(itemList, "itemList");

            var actionList = CreateRollbackActionList(itemList);
            await _progressActionService.Rollback(parentWindow, actionList);
        }

        /// <summary>
        /// Returns an empty list unless the before-publish status flag is on and the target is
        /// Qualelio, reading both from configuration again at rollback time.
        /// </summary>
        IReadOnlyList<KeyValuePair<System.Action, string>> CreateRollbackActionList(IList<ILibraryItem> itemList)
        {
            var target = _processCfgService.Get("cfg.process.std.publish.target", default(PublishTarget));

            var actionList = new List<KeyValuePair<System.Action, string>>();

            if (_cfgService.GetAsBool("App.BatchPublishManager.Item.Workflow.IsBeforePublishStatusEnabled", false))
            {
                if (target == PublishTarget.Qualelio)
                {
                    actionList.Add(new KeyValuePair<System.Action, string>(() => _beforePublishSetField.Rollback(itemList), "publish.itemList.rollback"));
                }
            }

            return actionList;
        }
    }
}
