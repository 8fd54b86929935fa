/*
 * Holds the bindable display state of one library item. Each string, status and flag setter goes
 * through BaseViewModel.SetValue. LibraryItem and SheetList are plain auto-properties that change
 * nothing else when reassigned.
 */
using System.Collections.ObjectModel;

using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Wpf.ViewModels;
using Qualelio.Client.BatchProcess.Entities;

namespace Qualelio.Client.BatchProcess.Std.ViewModels
{
    public class LibraryItemViewModel : BaseViewModel
    {
        #region Private fields

        /// <summary>
        /// The Status value here and the LibraryItemStatus string below are stored separately, and
        /// neither is derived from the other, so code that updates one must update the other
        /// itself.
        /// </summary>
        private LibraryItemStatus _status;
        private string _name;
        private bool _canHaveSheet;
        private string _info;
        private string _libraryItemStatus;
        private string _parentServerPath;

        #endregion

        #region Properties

        public ILibraryItem LibraryItem { get; set; }

        public string LibraryItemStatus
        {
            get => _libraryItemStatus;
            set => SetValue(ref _libraryItemStatus, value);
        }

        public string Info
        {
            get => _info;
            set => SetValue(ref _info, value);
        }

        public string Name
        {
            get => _name;
            set => SetValue(ref _name, value);
        }

        public LibraryItemStatus Status
        {
            get => _status;
            set => SetValue(ref _status, value);
        }

        public bool CanHaveSheet
        {
            get => _canHaveSheet;
            set => SetValue(ref _canHaveSheet, value);
        }

        /// <summary>
        /// The sheet collection is not created here, so it stays null until assigned, and replacing
        /// the whole collection does not go through SetValue.
        /// </summary>
        public ObservableCollection<SheetViewModel> SheetList { get; set; }

        public string ParentServerPath
        {
            get => _parentServerPath;
            set => SetValue(ref _parentServerPath, value);
        }

        #endregion
    }
}
