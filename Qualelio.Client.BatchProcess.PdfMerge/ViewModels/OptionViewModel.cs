/*
 * Bindable state for the options window: the window title and local data path raise change
 * notification. Commands are exposed for binding to set up the localized text and form data,
 * browse for the path, apply the options and confirm.
 */
using Qualelio.Client.BatchProcess.PdfMerge.Commands;
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.PdfMerge.ViewModels
{
    public class OptionViewModel : BaseViewModel
    {
        private string _windowTitle;

        private string _localDataPath;

        public string LocalDataPath
        {
            get { return this._localDataPath; }
            set { this.SetValue(ref this._localDataPath, value, () => this.LocalDataPath); }
        }

        public string WindowTitle
        {
            get { return this._windowTitle; }
            set { SetValue(ref this._windowTitle, value, () => this.WindowTitle); }
        }

        /// <summary>
        /// Command properties have plain setters with no notification, so they need to be set
        /// before the view binds for it to see them.
        /// </summary>
        public InitOptionLocalizedTextCommand InitOptionLocalizedTextCommand { get; set; }

        public InitOptionFormDataCommand InitOptionFormDataCommand { get; set; }

        public BrowseLocalDataPathCommand BrowsePathCommand { get; set; }

        public ApplyOptionCommand ApplyOptionCommand { get; set; }

        public OkOptionCommand OkOptionCommand { get; set; }
    }
}
