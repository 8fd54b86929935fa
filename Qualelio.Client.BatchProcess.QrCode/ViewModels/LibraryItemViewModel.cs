/*
 * Holds display state for one library item row: the item itself, its status, revision, info text,
 * parent server path, QR-code page range and a list of property values. Every settable property
 * except LibraryItem goes through BaseViewModel.SetValue with its own name.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode.ViewModels
{
    public class LibraryItemViewModel: BaseViewModel
    {
        private LibraryItemStatus _status;
        private string _revision;
        private string _info;
        private string _libraryItemStatus;
        private string _parentServerPath;
        private string _qrCodePageRange;

        /// <summary>
        /// Unlike the other properties, assigning this one does not go through SetValue.
        /// </summary>
        public ILibraryItem LibraryItem { get;set; }

        /// <summary>
        /// A string kept separately from Status, whose type is LibraryItemStatus; setting one does
        /// not change the other.
        /// </summary>
        public string LibraryItemStatus
        {
            get { return _libraryItemStatus; }
            set
            {
                SetValue(ref _libraryItemStatus, value, nameof(LibraryItemStatus));
            }
        }
        public string Info
        {
            get { return _info; }
            set
            {
                SetValue(ref _info, value, nameof(Info));
            }
        }

        public string Revision
        {
            get { return _revision; }
            set
            {
                SetValue(ref _revision, value, nameof(Revision));
            }
        }
        public LibraryItemStatus Status
        {
            get { return _status; }
            set
            {
                SetValue(ref _status, value, nameof(Status));
            }
        }
        /// <summary>
        /// Created once and get-only; because it is a plain List, adding or removing values raises
        /// no collection-change notification.
        /// </summary>
        public IList<BatchProcessPropertyValue> PropertyValueList { get; } = new List<BatchProcessPropertyValue>();

        public string ParentServerPath
        {
            get { return _parentServerPath; }
            set
            {
                SetValue(ref _parentServerPath, value, nameof(ParentServerPath));
            }
        }

        public string QrCodePageRange
        {
            get { return _qrCodePageRange; }
            set { SetValue( ref _qrCodePageRange, value, nameof(QrCodePageRange)); }
        }
    }
}
