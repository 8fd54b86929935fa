/*
 * Main view model of the PDF merge plugin. It holds the item list, the current selection,
 * localized button texts, the target path and the process name, all exposed for WPF binding. Text,
 * path and flag properties raise change notification through the base SetValue. The two
 * collections are created once and report their changes through ObservableCollection. The commands
 * are plain properties filled in from outside; PluginAction resolves this class from the Autofac
 * scope and sets CommandLineArg before returning it.
 */
using System.Collections.ObjectModel;
using Qualelio.Client.BatchProcess.PdfMerge.Commands;
using Qualelio.Client.BatchProcess.Wpf.Commands;
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.PdfMerge.ViewModels
{
    public class PluginViewModel : BaseViewModel
    {
        private string _windowTitle;
        private string _txtExecute;
        private string _txtDeleteAll;
        private string _txtDelete;
        private string _txtAdd;
        private string _targetQualelioPath;
        /// <summary>
        /// Starts as true, so path selection stays enabled until something sets it to false.
        /// </summary>
        private bool _isPathSelectEnabled = true;
        private string _processName;

        /// <summary>
        /// Get-only: the collection instance never changes, so bindings and services can keep a
        /// reference to it and add or remove items in place.
        /// </summary>
        public ObservableCollection<LibraryItemViewModel> ItemList { get; } = new ObservableCollection<LibraryItemViewModel>();

        /// <summary>
        /// Kept apart from ItemList; it holds only the items currently selected.
        /// </summary>
        public ObservableCollection<LibraryItemViewModel> SelectedItemList { get; } = new ObservableCollection<LibraryItemViewModel>();

        /// <summary>
        /// Set by PluginAction right after resolution; it raises no change notification.
        /// </summary>
        public string CommandLineArg { get; set; }

        public string TargetQualelioPath
        {
            get { return this._targetQualelioPath; }
            set { SetValue(ref this._targetQualelioPath, value, () => this.TargetQualelioPath); }
        }

        public string TxtAdd
        {
            get { return this._txtAdd; }
            set { SetValue(ref this._txtAdd, value, () => this.TxtAdd); }
        }

        public string TxtDelete
        {
            get { return this._txtDelete; }
            set { SetValue(ref this._txtDelete, value, () => this.TxtDelete); }
        }

        public string TxtDeleteAll
        {
            get { return this._txtDeleteAll; }
            set { SetValue(ref this._txtDeleteAll, value, () => this.TxtDeleteAll); }
        }

        public string TxtExecute
        {
            get { return this._txtExecute; }
            set { SetValue(ref this._txtExecute, value, () => this.TxtExecute); }
        }

        public string WindowTitle
        {
            get { return this._windowTitle; }
            set { SetValue(ref this._windowTitle, value, () => this.WindowTitle); }
        }

        public bool IsPathSelectEnabled
        {
            get { return this._isPathSelectEnabled; }
            set { SetValue(ref this._isPathSelectEnabled, value, () => this.IsPathSelectEnabled); }
        }

        public string ProcessName
        {
            get { return this._processName; }
            set { SetValue(ref this._processName, value, () => this.ProcessName); }
        }

        /// <summary>
        /// Commands raise no change notification, so the view does not see a command assigned after
        /// binding.
        /// </summary>
        public GoHomeCommand CommandHome { get; set; }

        public InitLocalizedTextCommand InitLocalizedTextCommand { get; set; }

        public InitDataCommand InitDataCommand { get; set; }

        public AddCommand AddCommand { get; set; }

        public DeleteAllCommand CommandDeleteAll { get; set; }

        public DeleteCommand CommandDelete { get; set; }

        public BrowsePathCommand CommandBrowsePath { get; set; }

        public ExecuteCommand ExecuteCommand { get; set; }

        public MoveUpCommand CommandMoveUp { get; set; }

        public MoveDownCommand CommandMoveDown { get; set; }

        public ShowOptionFormCommand ShowOptionFormCommand { get; set; }

        public CancelExecuteCommand CancelCommand { get; set; }

        public ProcessWindowClosingCommand ProcessWindowClosingCommand { get; set; }

    }
}
