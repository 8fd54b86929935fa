/*
 * Bindable row for one library item: the wrapped item plus its status enum, status text, info text
 * and revision, each of which raises change notification through the base SetValue.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.PdfMerge.ViewModels
{
    public class LibraryItemViewModel : BaseViewModel
    {
        private LibraryItemStatus _status;

        private string _revision;
        private string _info;
        private string _libraryItemStatus;

        /// <summary>
        /// Plain auto-property with no change notification; the view-model service assigns it at
        /// creation.
        /// </summary>
        public ILibraryItem LibraryItem { get; set; }

        /// <summary>
        /// Display text for the status, set on publishing; the enum value is held in Status.
        /// </summary>
        public string LibraryItemStatus
        {
            get { return this._libraryItemStatus; }
            set { SetValue(ref this._libraryItemStatus, value, () => this.LibraryItemStatus); }
        }

        public string Info
        {
            get { return this._info; }
            set { this.SetValue(ref this._info, value, () => this.Info); }
        }

        public string Revision
        {
            get { return this._revision; }
            set { this.SetValue(ref this._revision, value, () => this.Revision); }
        }

        public LibraryItemStatus Status
        {
            get { return this._status; }
            set { this.SetValue(ref this._status, value, () => this.Status); }
        }
    }
}
