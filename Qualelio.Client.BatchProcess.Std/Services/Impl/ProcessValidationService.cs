/*
 * Validates a PluginViewModel before a batch publish starts and rejects it by throwing
 * BatchProcessManagerStartInvalidException with a Reason. CheckReadyToPublish is the only public
 * entry point. It runs the item list checks, then the destination folder checks, then the CAD
 * configuration check, so the first failing check decides the reason. Settings come from
 * ICfgService and the destination folder from IDestPathService. Three further services are looked
 * up by name through SpringFactoryHelper instead of being injected.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    ///     既存実装：<see cref="Plugin.Services.Impl.ProcessValidate"/>
    /// </summary>
    internal class ProcessValidationService : IProcessValidationService
    {
        private readonly INameService _nameService;
        private readonly IDestPathService _destPathService;
        private readonly ICfgService _cfgService;
        private readonly ICadService _cadService;

        /// <summary>
        /// Resolved by name from SpringFactoryHelper each time the property is read; the two
        /// properties below follow the same pattern.
        /// </summary>
        private static ILibraryItemIdService ItemIdService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryItemIdService>("ItemIdService"); }
        }

        private static IPermissionSecurityService PermissionSecurityService
        {
            get { return SpringFactoryHelper.GetObject<IPermissionSecurityService>("PermissionSecurityService"); }
        }

        private static ILibraryFileCheckOutStateService LibraryFileCheckOutStateService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryFileCheckOutStateService>("LibraryFileCheckOutStateService"); }
        }


        public ProcessValidationService(
            INameService nameService,
            ICadService cadService,
            IDestPathService destPathService,
            ICfgService cfgService)
        {
            _nameService = nameService;
            _cadService = cadService;
            _destPathService = destPathService;
            _cfgService = cfgService;
        }
        private void CheckDestFolder(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, "viewModel");

            // Each check throws only for its own target: the first two for PublishTarget.Qualelio
            // and the last for PublishTarget.LocalDisk.
            CheckQualelioDestFolder(viewModel.PublishTarget);
            CheckQualelioFolderPermission(viewModel.PublishTarget, viewModel.ItemList);
            CheckLocalDiskFolder(viewModel);
        }

        private static void CheckLocalDiskFolder(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, "viewModel");

            if (viewModel.PublishTarget == PublishTarget.LocalDisk
                && string.IsNullOrEmpty(viewModel.TargetPath))
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.TargetFolderNotSet);
            }
        }

        private void CheckQualelioDestFolder(PublishTarget publishTarget)
        {
            if (publishTarget == PublishTarget.Qualelio)
            {
                // A missing root folder is tolerated when IsDestFolderAllowEmpty is true;
                // CheckQualelioFolderPermission then derives the folder from the first item
                // instead of using RootDestFolder.
                if (_destPathService.RootDestFolder == null && !_cfgService.IsDestFolderAllowEmpty())
                {
                    throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.TargetFolderNotSet);
                }
            }
        }

        private void CheckQualelioFolderPermission(PublishTarget publishTarget, ObservableCollection<LibraryItemViewModel> itemList)
        {
            var rootDestFolder = _destPathService.RootDestFolder;

            if (_cfgService.IsDestFolderAllowEmpty())
            {
                // Only the first item is used. The list is non-empty here because
                // CheckPublishItemList, run earlier by CheckReadyToPublish, throws
                // NoLibraryItemInList on an empty list.
                rootDestFolder = _destPathService.CreateDestFolder(itemList[0].LibraryItem);
            }

            // When IsElevatePrivileges is true, the library.add permission check is skipped
            // entirely.
            if (publishTarget == PublishTarget.Qualelio && !IsElevatePrivileges())
            {
                // Vitro保存先のフォルダにて、ライブラリ登録タスクの添付可否チェック
                if (!PermissionSecurityService.IsAllow(rootDestFolder, "library.add"))
                {
                    throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.NoPermissionInTargetFolder);
                }
            }
        }

        private void CheckExternalAppService(ObservableCollection<LibraryItemViewModel> itemList)
        {
            // The CAD configuration is checked only when at least one item is a drawing, so a list
            // without drawings never needs CAD settings.
            if (IsAutoCadRequired(itemList))
            {
                _cadService.CheckConfiguration();
            }
        }

        private bool IsAutoCadRequired(ObservableCollection<LibraryItemViewModel> itemList)
        {
            CheckHelper.CheckNull(itemList, "itemList");

            // Stops at the first item whose ServerRelativePath IOHelper treats as a drawing; an
            // empty list returns false.
            foreach (var item in itemList)
            {
                if (IOHelper.IsFileDrawing(item.LibraryItem.ServerRelativePath))
                {
                    return true;
                }
            }

            return false;
        }

        private void CheckPublishItemList(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, "viewModel");

            var itemList = viewModel.ItemList;

            // The checks run in this order and the first failure wins. For example, an item in a
            // non-ready state that also has no selected sheet reports WrongStatus, not
            // CanNotSelectAnySheetToPublish.
            if (itemList.Count == 0)
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.NoLibraryItemInList);
            }

            if (!IsItemListStatusValid(itemList))
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.WrongStatus);
            }

            if (!IsItemListModifyStateValid(viewModel))
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.CheckoutItem);
            }

            if (!IsItemSelectedSheetListValid(itemList))
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.CanNotSelectAnySheetToPublish);
            }
        }

        private bool IsItemListModifyStateValid(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, "viewModel");

            // Check-out state matters only when IsSyncAttr is set; otherwise every list passes.
            // Items that are not ILibraryFile are skipped. A file fails only when IsCheckOut is
            // true and IsTheSameCheckOutUser is false.
            if (viewModel.IsSyncAttr)
            {
                foreach (var viewModelItem in viewModel.ItemList)
                {
                    var file = viewModelItem.LibraryItem as ILibraryFile;

                    if (file != null
                        && LibraryFileCheckOutStateService.IsCheckOut(file)
                        && !LibraryFileCheckOutStateService.IsTheSameCheckOutUser(file))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private static bool IsItemSelectedSheetListValid(IList<LibraryItemViewModel> itemList)
        {
            CheckHelper.CheckNull(itemList, "itemList");

            foreach (var item in itemList)
            {
                // Items with a null or empty SheetList pass. An item with sheets needs at least
                // one sheet that is both selected and initialized, so sheets that are only
                // selected or only initialized fail the whole list.
                if (item.SheetList != null && item.SheetList.Count > 0 && !HasSelectedSheetToPublish(item.SheetList))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool HasSelectedSheetToPublish(ObservableCollection<SheetViewModel> itemSheetList)
        {
            foreach (var sheet in itemSheetList)
            {
                if (sheet.IsSelected && sheet.IsInitialized)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsItemListStatusValid(IList<LibraryItemViewModel> itemList)
        {
            CheckHelper.CheckNull(itemList, "itemList");

            foreach (var item in itemList)
            {
                // An item passes when it is Ready, or when it is UnknownError and
                // GetProcessItemInvalidExtension returns true. Any other status fails; for
                // example, UnknownError with that setting false returns false.
                if (item.Status != LibraryItemStatus.Ready)
                {
                    if ((item.Status != LibraryItemStatus.UnknownError || !_cfgService.GetProcessItemInvalidExtension()))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Both settings must be true. The first defaults to false and the second to true, so
        /// setting only the first key turns elevation on. Because the method is virtual, a subclass
        /// can replace the rule, which also governs the permission skip.
        /// </summary>
        protected virtual bool IsElevatePrivileges()
        {
            return _cfgService.GetAsBool("App.BatchPublishManager.Elevate.Privileges", false)
                   && _cfgService.GetAsBool("App.BatchPublishManager.Elevate.Privileges.File.Add", true);
        }
        #region IProcessValidationService メンバ
        public void CheckReadyToPublish(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, "viewModel");

            // A failure surfaces only as an exception, so returning normally means every check
            // passed.
            CheckPublishItemList(viewModel);
            CheckDestFolder(viewModel);
            CheckExternalAppService(viewModel.ItemList);
        }
        #endregion
    }
}
