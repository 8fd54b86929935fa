/*
 * Holds the state of the batch-process window: publish targets, target paths, PDF and copy
 * options, the item lists, and the commands bound to them. Only six flags carry JsonProperty, so
 * only they are serialized. Choosing LocalDisk as either publish target clears IsMergePdf.
 * PluginAction.Execute sets CommandLineArg after the container resolves the view model.
 */
using System.Collections.ObjectModel;

using Newtonsoft.Json;
using Qualelio.Client.Common.Wpf.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Commands;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Std.Commands;

namespace Qualelio.Client.BatchProcess.Std.ViewModels
{
    /// <summary>
    /// With opt-in serialization Json.NET writes only members marked JsonProperty, so a new option
    /// that must persist needs that attribute, or it is silently left out.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class PluginViewModel : BaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Both output kinds default to on, so a new instance publishes a PDF and an editable
        /// format unless the user changes them.
        /// </summary>
        private bool _isPublishEditableFormat = true;
        private bool _isPublishPdf = true;

        /// <summary>
        /// Both the main target and the copy target start at Qualelio, so IsMergePdf is never
        /// cleared by the defaults.
        /// </summary>
        private PublishTarget _publishTarget = PublishTarget.Qualelio;
        private PublishTarget _publishTargetCopy = PublishTarget.Qualelio;

        private bool _isStatusFieldEnabled;
        private string _windowTitle;

        private bool _isMergePdf;
        private bool _isRenameMge;
        private bool _isSyncAttr;

        private string _targetPath;
        private string _targetPathCopy;
        private bool _isSeparatePdf;

        private string _processName;

        private bool _isTargetPathSelectionEnabled;

        private bool _isAutoExecute;

        private bool _isCreateCopyEnabled;
        private bool _isCreateCopy;
        private bool _isDeleteSign;
        private bool _isDeleteSignForCopy;

        #endregion

        /// <summary>
        /// The constructor does nothing itself: the starting state comes from the field
        /// initializers, and every command property is assigned later from outside.
        /// </summary>
        public PluginViewModel()
        {
        }

        #region Properties

        public PublishTarget PublishTarget
        {
            get => _publishTarget;
            set
            {
                // IsMergePdf is cleared only when SetValue reports a change and the new target is
                // LocalDisk. Example: with Qualelio and IsMergePdf true, setting LocalDisk makes
                // IsMergePdf false, and switching back to Qualelio leaves it false.
                if (SetValue(ref _publishTarget, value) && (value == PublishTarget.LocalDisk))
                    IsMergePdf = false;
            }
        }

        public PublishTarget PublishTargetCopy
        {
            get => _publishTargetCopy;
            set
            {
                // The copy target clears the same IsMergePdf flag as the main target, because no
                // separate merge flag exists for the copy.
                if (SetValue(ref _publishTargetCopy, value) && (value == PublishTarget.LocalDisk))
                    IsMergePdf = false;
            }
        }

        public string ProcessName
        {
            get => _processName;
            set => SetValue(ref _processName, value);
        }

        public bool IsTargetPathSelectionEnabled
        {
            get => _isTargetPathSelectionEnabled;
            set => SetValue(ref _isTargetPathSelectionEnabled, value);
        }

        public string TargetPath
        {
            get => _targetPath;
            set => SetValue(ref _targetPath, value);
        }

        public string TargetPathCopy
        {
            get => _targetPathCopy;
            set => SetValue(ref _targetPathCopy, value);
        }

        /// <summary>
        /// These computed properties have no backing field, and the PublishTarget setter raises no
        /// extra notification for them, so a binding to them is refreshed only when something else
        /// reports their change.
        /// </summary>
        public bool IsPublishToDisk => PublishTarget == PublishTarget.LocalDisk;

        public bool IsPublishToQualelio => PublishTarget == PublishTarget.Qualelio;

        [JsonProperty]
        public bool IsRenameMge
        {
            get => _isRenameMge;
            set => SetValue(ref _isRenameMge, value);
        }

        [JsonProperty]
        public bool IsMergePdf
        {
            get => _isMergePdf;
            set => SetValue(ref _isMergePdf, value);
        }

        /// <summary>
        /// True if the Publish to PDF is enabled, False otherwise.
        /// </summary>
        [JsonProperty]
        public bool IsPublishPdf
        {
            get => _isPublishPdf;
            set => SetValue(ref _isPublishPdf, value);
        }

        [JsonProperty]
        public bool IsSeparatePdf
        {
            get => _isSeparatePdf;
            set => SetValue(ref _isSeparatePdf, value);
        }

        [JsonProperty]
        public bool IsPublishEditableFormat
        {
            get => _isPublishEditableFormat;
            set => SetValue(ref _isPublishEditableFormat, value);
        }

        public bool IsSyncAttr
        {
            get => _isSyncAttr;
            set => SetValue(ref _isSyncAttr, value);
        }

        public string WindowTitle
        {
            get => _windowTitle;
            set => SetValue(ref _windowTitle, value);
        }

        /// <summary>
        /// Both lists are created once and have only a getter. Callers change their contents but
        /// never replace them, so bindings attached to them stay valid.
        /// </summary>
        public ObservableCollection<LibraryItemViewModel> ItemList { get; } = new ObservableCollection<LibraryItemViewModel>();

        public bool IsStatusFieldEnabled
        {
            get => _isStatusFieldEnabled;
            set => SetValue(ref _isStatusFieldEnabled, value);
        }

        public ObservableCollection<LibraryItemViewModel> SelectedItemList { get; } = new ObservableCollection<LibraryItemViewModel>();

        public bool IsAutoExecute
        {
            get => _isAutoExecute;
            set => SetValue(ref _isAutoExecute, value);
        }

        public bool IsCreateCopyEnabled
        {
            get => _isCreateCopyEnabled;
            set => SetValue(ref _isCreateCopyEnabled, value);
        }

        public bool IsCreateCopy
        {
            get => _isCreateCopy;
            set => SetValue(ref _isCreateCopy, value);
        }

        /// <summary>
        /// IsDeleteSign is serialized, but IsDeleteSignForCopy below has no JsonProperty and is
        /// lost between runs.
        /// </summary>
        [JsonProperty]
        public bool IsDeleteSign
        {
            get => _isDeleteSign;
            set => SetValue(ref _isDeleteSign, value);
        }

        public bool IsDeleteSignForCopy
        {
            get => _isDeleteSignForCopy;
            set => SetValue(ref _isDeleteSignForCopy, value);
        }

        /// <summary>
        /// This is a plain auto-property with no change notification and no serialization. It holds
        /// whatever argument PluginAction.Execute received, including null.
        /// </summary>
        public string CommandLineArg { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Each command stays null until it is assigned from outside. Several property names differ
        /// from their type names (CommandDeleteAll, CommandHome, CancelCommand), and bindings must
        /// use the property names.
        /// </summary>
        public InitLocalizedTextCommand InitLocalizedTextCommand { get; set; }

        public InitDataCommand InitDataCommand { get; set; }

        public AddCommand AddCommand { get; set; }

        public ShowOptionFormCommand ShowOptionFormCommand { get; set; }

        public ExecuteCommand ExecuteCommand { get; set; }

        public DeleteAllCommand CommandDeleteAll { get; set; }

        public DeleteCommand CommandDelete { get; set; }

        public GoHomeCommand CommandHome { get; set; }

        public BrowseQualelioPathCommand BrowseQualelioPathCommand { get; set; }

        public BrowseQualelioPathCopyCommand BrowseQualelioPathCopyCommand { get; set;}

        public CancelExecuteCommand CancelCommand { get; set; }

        public ShowPublishOptionCommand ShowPublishOptionsCommand { get; set; }

        public ProcessWindowClosingCommand ProcessWindowClosingCommand { get; set; }

        public PublishOptionOkCommand PublishOptionOkCommand { get; set; }

        public BrowseLocalDiskPathCommand BrowseLocalDiskPathCommand { get; set; }

        public BrowseLocalDiskPathCopyCommand BrowseLocalDiskPathCopyCommand { get; set; }

        public InitPublishOptionCommand InitPublishOptionCommand { get; set; }

        public InitSheetListCommand InitSheetListCommand { get; set; }

        public SelectAllSheetListCommand SelectAllSheetListCommand { get; set; }

        public DeselectAllSheetListCommand DeselectAllSheetListCommand { get; set; }

        #endregion
    }
}
