/*
 * Prepares the plugin view model when the batch window starts and, when a command-line argument
 * file is given, loads its settings and items. Execute expects an object array holding a
 * PluginViewModel. Errors during initialisation go to the exception handler aggregator, and
 * afterwards the execute command runs automatically if IsAutoExecute was set, which happens when
 * the argument file lists child processes. Initialisation first enables the status field option
 * from configuration, then registers the required library fields, then processes the argument
 * file, and finally decides whether the target path can be selected by hand. Argument values are
 * pushed into configuration as override parameters, so later code reads them through ICfgService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.UI.Entity;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using ICfgService = Qualelio.Client.BatchProcess.Std.Services.ICfgService;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class InitDataCommand : BaseCommand
    {
        private static ILibraryItemRequiredFieldService LibraryItemRequiredFieldService =>
            SpringFactoryHelper.GetObject<ILibraryItemRequiredFieldService>("LibraryItemRequiredFieldService");

        /// <summary>
        /// Resolved by name from the object factory on every access.
        /// </summary>
        private IBatchProcessLoaderAction BatchProcessLoaderAction =>
            SpringFactoryHelper.GetObject<IBatchProcessLoaderAction>("BatchProcessLoaderAction");

        private readonly ICfgService _cfgService;
        private readonly ILibraryItemListAddService _libraryItemListAddService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ILibraryItemLookupService _libraryItemLookupService;
        private readonly IUpdateTargetPathService _updateTargetPathService;
        private readonly IContentTypeStatusFieldService _contentTypeStatusFieldService;
        private readonly INameService _nameService;

        public InitDataCommand(ICfgService cfgService,
            ILibraryItemListAddService libraryItemListAddService,
            IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
            ILibraryItemLookupService libraryItemLookupService,
            IUpdateTargetPathService updateTargetPathService,
            IContentTypeStatusFieldService contentTypeStatusFieldService,
            INameService nameService)
        {
            _cfgService = cfgService;
            _libraryItemListAddService = libraryItemListAddService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _libraryItemLookupService = libraryItemLookupService;
            _updateTargetPathService = updateTargetPathService;
            _contentTypeStatusFieldService = contentTypeStatusFieldService;
            _nameService = nameService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is object[] paramList)
            {
                // With no PluginViewModel in the array, First throws before the try block, so that
                // case does not reach the aggregator.
                var viewModel = (PluginViewModel)paramList.First(p => p is PluginViewModel);

                try
                {
                    ExecuteInternal(viewModel);
                }
                catch (Exception exception)
                {
                    _exceptionHandlerAggregatorService.Process(this, exception);
                }

                // This runs even when initialisation failed, and it receives the same parameter
                // array this command got.
                if (viewModel.IsAutoExecute)
                {
                    viewModel.ExecuteCommand.Execute(parameter);
                }
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            viewModel.IsStatusFieldEnabled = _cfgService.IsStatusFieldCheckEnabled();

            InitRequiredFieldList();

            if (!string.IsNullOrEmpty(viewModel.CommandLineArg))
            {
                ProcessCommandLineArgs(viewModel, viewModel.CommandLineArg);
            }

            InitTargetPath(viewModel);
        }

        private void ProcessCommandLineArgs(PluginViewModel viewModel, string argFilePath)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            CheckHelper.CheckNull(argFilePath, nameof(argFilePath));

            // args may be null; each later step reads it through ?., so a null result gives an
            // empty item list but still updates the target path and deletes the argument file.
            BatchProcessCommandArgs args = BatchProcessLoaderAction.ProcessCommandArgFile(argFilePath);

            // The folder update goes through the application dispatcher so it runs on the UI
            // thread; if there is no dispatcher, the destination folder from the file is skipped.
            if (args?.DestFolder != null
                && Application.Current.Dispatcher != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.BrowseQualelioPathCommand.UpdateDestPath(viewModel, args.DestFolder);
                });
            }

            // A positive published status id turns on the set-published-status workflow and
            // overrides the status value; zero or a null args leaves configuration unchanged,
            // because the lifted comparison is false.
            if (args?.StatusIdPublished > 0)
            {
                _cfgService.SetOverrideParamValue("App.BatchPublishManager.Item.Workflow.IsSetPublishedStatusEnabled", true);
                _cfgService.SetOverrideParamValue("App.BatchPublishManager.Item.Status.Published", args.StatusIdPublished);
            }

            // A non-empty child process list also switches the view model to auto-execute, which
            // Execute acts on after initialisation.
            if (!string.IsNullOrEmpty(args?.ChildProcessList))
            {
                _cfgService.SetOverrideParamValue("App.BatchPublishManager.Item.Publish.Std.ChildProcessList", args.ChildProcessList);

                viewModel.IsAutoExecute = true;
            }

            if (!string.IsNullOrEmpty(args?.ParamList))
            {
                _cfgService.SetOverrideParamValue("App.BatchPublishManager.Item.Publish.Std.ParamList", args.ParamList);
            }

            // The finally block runs whether or not the lookup or the add fails: the target path
            // is refreshed from whatever items made it into the list, and the argument file is
            // deleted.
            try
            {
                var fullLibraryItemList = _libraryItemLookupService.GetFullLibraryItemList(args?.LibraryItemList ?? new List<ILibraryItem>());
                _libraryItemListAddService.AddItemList(viewModel.ItemList, fullLibraryItemList);
            }
            finally
            {
                _updateTargetPathService.UpdateTargetPath(viewModel);
                IOHelper.Delete(argFilePath);
            }
        }

        private void InitRequiredFieldList()
        {
            // Fields are registered from three sources in order: the name service's required
            // fields, then the source status field when one is configured, then the content type
            // status fields.
            foreach (var name in _nameService.GetRequiredFieldNameList())
            {
                LibraryItemRequiredFieldService.Add(name);
            }

            var sourceStatusFieldName = _cfgService.GetSourceStatusFieldName();

            if (!string.IsNullOrEmpty(sourceStatusFieldName))
            {
                LibraryItemRequiredFieldService.Add(sourceStatusFieldName);
            }

            foreach (var fieldName in _contentTypeStatusFieldService.GetFieldList())
            {
                LibraryItemRequiredFieldService.Add(fieldName);
            }
        }

        private void InitTargetPath(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // Manual selection of the target path is allowed only when the path is not
            // auto-constructed.
            viewModel.IsTargetPathSelectionEnabled = !_cfgService.IsTargetPathAutoConstructed();
        }
    }
}
