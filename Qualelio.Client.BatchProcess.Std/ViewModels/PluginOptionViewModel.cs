/*
 * Holds the state of the options form: three paths and a window title, each set through
 * BaseViewModel.SetValue, plus the commands that initialise, browse, apply and confirm those
 * options.
 */
using Qualelio.Client.BatchProcess.Std.Commands;
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.ViewModels
{
    public class PluginOptionViewModel : BaseViewModel
    {
        #region Fields

        private string _windowTitle;
        private string _localDataPath;
        private string _autoCadPath;
        private string _lspPath;

        #endregion
        #region Properties

        /// <summary>
        /// These paths are only stored here, and nothing in this class checks that they exist or
        /// are well formed.
        /// </summary>
        public string LspPath
        {
            get => _lspPath;
            set => SetValue(ref _lspPath, value);
        }

        public string AutoCadPath
        {
            get => _autoCadPath;
            set => SetValue(ref _autoCadPath, value);
        }

        public string LocalDataPath
        {
            get => _localDataPath;
            set => SetValue(ref _localDataPath, value);
        }

        public string WindowTitle
        {
            get => _windowTitle;
            set => SetValue(ref _windowTitle, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// None of these commands is created in this class, so each one stays null until the code
        /// that builds this view model assigns it.
        /// </summary>
        public InitOptionLocalizedTextCommand InitOptionLocalizedTextCommand { get; set; }

        public InitOptionFormDataCommand InitOptionFormDataCommand { get; set; }

        public BrowseLocalDataPathCommand BrowseLocalStoragePathCommand { get; set; }

        public BrowseAutoCadPathCommand BrowseAutoCadPathCommand { get; set; }

        public BrowseLspPathCommand BrowseLspPathCommand { get; set; }

        public ApplyOptionCommand ApplyOptionCommand { get; set; }

        public OkOptionCommand OkOptionCommand { get; set; }

        #endregion
    }
}
