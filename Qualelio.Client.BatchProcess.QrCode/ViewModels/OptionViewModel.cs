/*
 * Backs the options window: its title, the local data path, and the commands that initialise
 * localized texts and form data, browse for the path, apply the options and confirm.
 */
using Qualelio.Client.BatchProcess.QrCode.Commands;
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode.ViewModels
{
    public class OptionViewModel:BaseViewModel
    {
        private string _windowTitle;
        private string _localDataPath;

        public string LocalDataPath
        {
            get { return _localDataPath; }
            set
            {
                SetValue(ref _localDataPath, value, nameof(LocalDataPath));
            }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                SetValue(ref _windowTitle, value, nameof(WindowTitle));
            }
        }

        /// <summary>
        /// The command properties are plain settable properties and stay null until something
        /// assigns them.
        /// </summary>
        public InitOptionLocalizedTextCommand InitOptionLocalizedTextCommand { get; set; }

        public InitOptionFormDataCommand InitOptionFormDataCommand { get; set; }

        public BrowseLocalDataPathCommand BrowsePathCommand { get; set; }

        public ApplyOptionCommand ApplyOptionCommand { get; set; }

        public OkOptionCommand OkOptionCommand { get; set; }
    }
}
