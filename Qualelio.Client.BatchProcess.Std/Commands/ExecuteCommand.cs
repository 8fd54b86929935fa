/*
 * Runs the standard publish for a plugin view model. It saves the view model, validates it, clears
 * old access-denied markers and writes the publish options into the process configuration, then
 * awaits the process service. After that it starts any child processes on the uploaded folders and
 * shows a success or warning message. Any exception along this chain is reported and followed by a
 * rollback over the view model's items. Child processes get their items through an argument file
 * listing the PDF files found in the uploaded folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using Qualelio.Client.BatchProcess.Services;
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
    public class ExecuteCommand : BaseCommand
    {
        private readonly IProcessValidationService _processValidationService;
        private readonly IProcessService _processService;
        private readonly IDestPathService _destinationPathService;
        private readonly IPluginStartService _pluginStartService;
        private readonly IMsgDialogService _msgDialogService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ICfgService _cfgService;
        private readonly ILibraryItemViewModelService _itemViewModelService;
        private readonly IProcessCfgService _processCfgService;
        private readonly IViewModelSerializeService _viewModelSerializeService;

        /// <summary>
        /// Both services are looked up in the Spring factory on each access.
        /// </summary>
        private static ILibraryService LibraryService => SpringFactoryHelper.GetObject<ILibraryService>("LibraryService");

        private static IBatchProcessLoaderAction BatchProcessLoaderAction => SpringFactoryHelper.GetObject<IBatchProcessLoaderAction>("BatchProcessLoaderAction");

        /// <summary>
        /// Configured child process names may be separated by semicolons or commas, e.g. "A; B,C"
        /// gives A, B and C after trimming.
        /// </summary>
        private readonly char[] PARAM_SEPARATOR = {';', ','};

        public ExecuteCommand(IProcessValidationService processValidationService,
            IProcessService processService, IPluginStartService pluginStartService,
            IMsgDialogService msgDialogService, IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
            ICfgService cfgService, IDestPathService destinationPathService, ILibraryItemViewModelService itemViewModelService, IProcessCfgService processCfgService,IViewModelSerializeService viewModelSerializeService)
        {
            _processValidationService = processValidationService;
            _processService = processService;
            _pluginStartService = pluginStartService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _cfgService = cfgService;
            _destinationPathService = destinationPathService;
            _itemViewModelService = itemViewModelService;
            _processCfgService = processCfgService;
            _msgDialogService = msgDialogService;
            _viewModelSerializeService = viewModelSerializeService;
        }

        public override void Execute(object parameter)
        {
            // Unlike the other commands, a wrong parameter is not ignored: a non-array fails the
            // cast, and First throws when no Window or no PluginViewModel is in the array; their
            // order does not matter.
            var args = (object[]) parameter;
            var parentWindow = (Window) args.First(p => p is Window);
            var viewModel = (PluginViewModel) args.First(p => p is PluginViewModel);

            ExecuteInternal(parentWindow, viewModel);
        }

        /// <summary>
        /// async void: Execute returns at the first await, so errors must be caught inside, as done
        /// below.
        /// </summary>
        private async void ExecuteInternal(Window parent,PluginViewModel viewModel)
        {
            try
            {
                _viewModelSerializeService.Save(viewModel);

                // From here on any exception, including a failed validation before anything was
                // processed, also triggers Rollback.
                _processValidationService.CheckReadyToPublish(viewModel);

                // Cleared first so the check after processing only sees access-denied errors from
                // this run.
                DestFileAccessDeniedHelper.ClearDestFileAccessDeniedError(viewModel.ItemList.Select(i => i.LibraryItem));

                var uploadingList = CreateActionArg(viewModel);

                // Runs before Process so the publish options are already in the configuration when
                // processing starts.
                InitProcessCfg(viewModel);

                var uploadedFolderList = await _processService.Process(parent, uploadingList);

                RunChildProcessIfRequired(viewModel, uploadedFolderList);

                // An access-denied error on any item turns the result into a warning, and the
                // window then stays open even in auto-execute mode.
                if (DestFileAccessDeniedHelper.IsDestFileAccessDeniedError(viewModel.ItemList.Select(i => i.LibraryItem)))
                {
                    _msgDialogService.ShowPublishWarningMsg(viewModel.ProcessName);
                }
                else
                {
                    _msgDialogService.ShowPublishSuccessMsg(viewModel.ProcessName);

                    //Close the dialog only when publish is successfully completed.
                    if (viewModel.IsAutoExecute)
                    {
                        parent.Close();
                    }
                }

                // Items are marked as published on both the success and the warning path, but not
                // after an exception.
                UpdateItemList(viewModel);
            }
            catch (Exception e)
            {
                _exceptionHandlerAggregatorService.Process(this, e);
                // Rollback is async void and not awaited, so this method ends while the rollback
                // may still be running; Rollback reports its own errors.
                Rollback(parent,viewModel);
            }
        }

        private async void Rollback(Window parent,PluginViewModel viewModel)
        {
            try
            {
                // Builds a fresh list from the view model instead of reusing the one given to
                // Process.
                var uploadingList = CreateActionArg(viewModel);
                await _processService.Rollback(parent, uploadingList);
            }
            catch (Exception e)
            {
                _exceptionHandlerAggregatorService.Process(this, e);
            }
        }

        private void InitProcessCfg(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // The copy-create value is true only if copy is both enabled and chosen, e.g.
            // IsCreateCopyEnabled false and IsCreateCopy true gives false.
            var keyValueList = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("cfg.process.std.publish.target", viewModel.PublishTarget),
                new KeyValuePair<string, object>("cfg.process.std.publish.pdf", viewModel.IsPublishPdf),
                new KeyValuePair<string, object>("cfg.process.std.separate.pdf", viewModel.IsSeparatePdf),
                new KeyValuePair<string, object>("cfg.process.std.publish.editable", viewModel.IsPublishEditableFormat),
                new KeyValuePair<string, object>("cfg.process.std.publish.item.list", viewModel.ItemList),
                new KeyValuePair<string, object>("cfg.process.std.publish.copy.create", viewModel.IsCreateCopyEnabled && viewModel.IsCreateCopy),
                new KeyValuePair<string, object>("cfg.process.std.publish.copy.enabled", viewModel.IsCreateCopyEnabled),
                new KeyValuePair<string, object>("cfg.process.std.publish.delete.sign", viewModel.IsDeleteSign),                
                new KeyValuePair<string, object>("cfg.process.std.publish.delete.sign.copy", viewModel.IsDeleteSignForCopy),
                new KeyValuePair<string, object>("cfg.process.std.publish.target.copy", viewModel.PublishTargetCopy),
                new KeyValuePair<string, object>("cfg.process.std.publish.sync.attr", viewModel.IsSyncAttr)
            };

            _processCfgService.Init(keyValueList);
        }
        
        private void UpdateItemList(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            foreach (var item in viewModel.ItemList)
            {
                _itemViewModelService.SetPublished(item);
            }
        }


        private void RunChildProcessIfRequired(PluginViewModel viewModel, IList<ILibraryFolder> uploadedFolderList)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            CheckHelper.CheckNull(uploadedFolderList, nameof(uploadedFolderList));

            // A configured list always wins. The PdfMerge fallback is used only when nothing is
            // configured and the view model publishes to Qualelio with merging on. A configured
            // value such as ";, " is not empty, so the fallback is skipped, but after trimming and
            // filtering no name is left and no child starts.
            var childProcessList = _cfgService.GetChildProcessList();
            var childProcess = new List<string>();
            if (!string.IsNullOrEmpty(childProcessList))
            {
                childProcess.AddRange(childProcessList.Split(PARAM_SEPARATOR).Select(p => p.Trim()).Where(p => p.Length > 0));
            }
            else if (viewModel.IsPublishToQualelio && viewModel.IsMergePdf)
            {
                childProcess.Add("Qualelio.Client.BatchProcess.PdfMerge");
            }
            
            foreach (var item in childProcess)
            {
                // Each child process gets its own argument file built from the same uploaded
                // folders.
                var param = CreateCommandArgForChildProcess(uploadedFolderList, item);
                _pluginStartService.StartPlugin(param, true);
            }
        }

        private string CreateCommandArgForChildProcess(IEnumerable<ILibraryFolder> uploadFolderList, string processName)
        {
            var args = new BatchProcessCommandArgs {ProcessName = processName, IsChildProcess = true};
            args.LibraryItemList = new List<ILibraryItem>();
            // Children receive the main root destination folder, not the copy root.
            args.DestFolder = _destinationPathService.RootDestFolder;
            var pdfFolderName = GetPdfFolderName();
            foreach (var folder in uploadFolderList)
            {
                if (IsPdfFolder(pdfFolderName, folder))
                {
                    var fileList = LibraryService.GetList(folder);
                    if (fileList != null)
                    {
                        AddPdfItemList(args, fileList);
                    }
                }
            }

            return BatchProcessLoaderAction.CreateCommandArgFile(args);
        }

        private bool IsPdfFolder(string pdfFolderName, ILibraryFolder uploadFolder)
        {
            // A configured "." means every uploaded folder counts as a PDF folder.
            if (pdfFolderName == ".")
            {
                return true;
            }
            // Otherwise the last segment of the folder's server-relative path must match, e.g. a
            // path ending in "/PDF" matches the default name.
            return CompareHelper.Equals(System.IO.Path.GetFileName(uploadFolder.ServerRelativePath), pdfFolderName);
        }

        private void AddPdfItemList(BatchProcessCommandArgs args, List<ILibraryItem> fileList)
        {
            foreach (var item in fileList)
            {
                // Only files with a .pdf extension go to the child process; other files in the
                // folder are dropped.
                if (IOHelper.IsExtEqual(item.ServerRelativePath, ".pdf"))
                {
                    args.LibraryItemList.Add(item);
                }
            }
        }


        private string GetPdfFolderName()
        {
            var pdfFolderName = _cfgService.GetPublishPdfFolderName();
            if (string.IsNullOrEmpty(pdfFolderName))
            {
                // Used when the configuration gives no PDF folder name.
                return "PDF";
            }
            return pdfFolderName;
        }

        private static IList<ILibraryItem> CreateActionArg(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            // Each call builds a new list of the items' library items.
            return viewModel.ItemList.Select(i => i.LibraryItem).ToList();
        }
    }
}
