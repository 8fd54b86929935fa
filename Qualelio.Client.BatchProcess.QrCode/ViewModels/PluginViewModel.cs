/*
 * Backs the plugin's main window: the title, process name, item rows, current selection, several
 * flags, the command-line argument and the commands for the window's actions. PluginAction
 * resolves this view model from the Autofac scope and sets CommandLineArg before returning it.
 */
using System.Collections.ObjectModel;
using Qualelio.Client.BatchProcess.QrCode.Commands;
using Qualelio.Client.BatchProcess.Wpf.Commands;
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode.ViewModels
{
   public class PluginViewModel:BaseViewModel
    {
        private string _windowTitle;
        private bool _isStatusFieldEnabled;
        private bool _isRevisionFieldEnabled;
        private string _processName;
        private bool _isAutoExecute;
        private bool _isHideConfirmation;

        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                SetValue(ref _windowTitle, value, nameof(WindowTitle));
            }
        }

        /// <summary>
        /// Both collections are created once and are get-only, so bound views follow additions and
        /// removals through ObservableCollection rather than through a property change.
        /// </summary>
        public ObservableCollection<LibraryItemViewModel> ItemList { get; } = new ObservableCollection<LibraryItemViewModel>();

        /// <summary>
        /// Holds LibraryItemViewModel instances separately from ItemList; nothing in this class
        /// keeps the two in step.
        /// </summary>
        public ObservableCollection<LibraryItemViewModel> SelectedItemList { get; } = new ObservableCollection<LibraryItemViewModel>();

        public string ProcessName
        {
            get { return _processName; }
            set
            {
                SetValue(ref _processName, value, nameof(ProcessName));
            }
        }

        public bool IsStatusFieldEnabled
        {
            get { return _isStatusFieldEnabled; }
            set
            {
                SetValue(ref _isStatusFieldEnabled, value, nameof(IsStatusFieldEnabled));
            }
        }

        public bool IsRevisionFieldEnabled
        {
            get { return _isRevisionFieldEnabled; }
            set
            {
                SetValue(ref _isRevisionFieldEnabled, value, nameof(IsRevisionFieldEnabled));
            }
        }

        public bool IsAutoExecute
        {
            get { return _isAutoExecute; }
            set
            {
                SetValue(ref _isAutoExecute, value, nameof(IsAutoExecute));
            }
        }

        public bool IsHideConfirmation
        {
            get { return _isHideConfirmation; }
            set
            {
                SetValue(ref _isHideConfirmation, value, nameof(IsHideConfirmation));
            }
        }

        /// <summary>
        /// Set by PluginAction right after resolution; as a plain auto-property, it does not go
        /// through SetValue.
        /// </summary>
        public string CommandLineArg { get; set; }

        /// <summary>
        /// All command properties are plain settable properties and stay null until assigned.
        /// </summary>
        public InitLocalizedTextCommand InitLocalizedTextCommand { get; set; }

        public InitDataCommand InitDataCommand { get; set; }

        public DeleteAllCommand CommandDeleteAll { get; set; }

        public DeleteCommand CommandDelete { get; set; }

        public GoHomeCommand CommandHome { get; set; }

        public AddCommand AddCommand { get; set; }

        public ExecuteCommand ExecuteCommand { get; set; }
        public CancelExecuteCommand CancelCommand { get; set; }
        public ProcessWindowClosingCommand ProcessWindowClosingCommand { get; set; }

        public ShowOptionFormCommand ShowOptionFormCommand { get; set; }
    }
}
