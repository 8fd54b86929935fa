/*
 * Refreshes the plugin view model's target paths from the destination folder service when the
 * configuration builds the target path automatically.
 */
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Util;


namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    ///     既存実装：<see cref="Service.Impl.UpdateTargetPath"/>
    /// </summary>
    internal class UpdateTargetPathService : IUpdateTargetPathService
    {
        private readonly ICfgService _cfgService;
        private readonly IDestPathService _destPathService;
        private readonly IItemParentService _itemParentService;

        public UpdateTargetPathService(
            ICfgService cfgService,
            IDestPathService destPathService,
            IItemParentService itemParentService)
        {
            _cfgService = cfgService;
            _destPathService = destPathService;
            _itemParentService = itemParentService;
        }

        #region IUpdateTargetPathService メンバ
        /// <summary>
        ///          既存実装： <see cref="Service.Impl.UpdateTargetPath.Update"/>
        /// </summary>
        public void UpdateTargetPath(PluginViewModel viewModel)
        {
            // Nothing changes when the list is empty or auto-construction is off. Only the first
            // item's parent list sets the hierarchy root. The update runs before both getters,
            // which read from the same IDestPathService.
            if (_cfgService.IsTargetPathAutoConstructed() && viewModel.ItemList.Count > 0)
            {
                var parentItemList = _itemParentService.GetParentList(viewModel.ItemList[0].LibraryItem);

                _destPathService.UpdateHierarchyRootDestFolder(parentItemList);

                viewModel.TargetPath = _destPathService.GetDestFolderPath();
                viewModel.TargetPathCopy = _destPathService.GetDestFolderPathForCopy();
            }
        }
        #endregion
    }
}
