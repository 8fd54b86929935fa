/*
 * Holds the publish option flags that the view binds to, each setter passing its property name to
 * BaseViewModel.SetValue so bindings are notified. By default editable formats, PDF and publishing
 * to Qualelio are on, while merging PDFs, renaming and publishing to disk are off.
 */
using Qualelio.Client.Common.Wpf.ViewModels;
using Qualelio.Client.BatchProcess.Std.Commands;

namespace Qualelio.Client.BatchProcess.Std.ViewModels
{
    public class PublishOptionViewModel : BaseViewModel
    {
        private bool _isMergePdf;
        /// <summary>
        /// These initial values are the defaults shown before the user changes anything.
        /// </summary>
        private bool _isPublishEditableFormat = true;
        private bool _isPublishPdf = true;
        private bool _isPublishToQualelio = true;
        private bool _isRenameMge;

        private bool _isPublishToDisk;

        public bool IsPublishToDisk
        {
            get { return _isPublishToDisk; }
            set { SetValue(ref _isPublishToDisk, value, nameof(IsPublishToDisk)); }
        }

        public bool IsPublishToQualelio
        {
            get { return _isPublishToQualelio; }
            set { SetValue(ref _isPublishToQualelio, value, nameof(IsPublishToQualelio)); }
        }

        public bool IsRenameMge
        {
            get { return _isRenameMge; }
            set { SetValue(ref _isRenameMge, value, nameof(IsRenameMge)); }
        }

        public bool IsMergePdf
        {
            get { return _isMergePdf; }
            set { SetValue(ref _isMergePdf, value, nameof(IsMergePdf)); }
        }

        public bool IsPublishPdf
        {
            get { return _isPublishPdf; }
            set { SetValue(ref _isPublishPdf, value, nameof(IsPublishPdf)); }
        }

        public bool IsPublishEditableFormat
        {
            get { return _isPublishEditableFormat; }
            set { SetValue(ref _isPublishEditableFormat, value, nameof(IsPublishEditableFormat)); }
        }

        /// <summary>
        /// A plain auto-property with no change notification, so a command assigned after the view
        /// has bound is not picked up by the binding.
        /// </summary>
        public PublishOptionOkCommand OkCommand { get; set; }
    }
}
