/*
 * Represents one selectable sheet by name. It counts as selected only while it is also
 * initialized, and both flags start true.
 */
using Qualelio.Client.Common.Wpf.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.ViewModels
{
    public class SheetViewModel : BaseViewModel
    {
        #region Fields

        private string _sheetName;
        private bool _isSelected;
        private bool _isInitialized;
        #endregion

        #region Construct

        public SheetViewModel(string sheetName)
        {
            _sheetName = sheetName;
            _isSelected = true;
            _isInitialized = true;
        }

        #endregion
        
        #region Properties

        public string SheetName
        {
            get => _sheetName;
            // The name can be changed only from inside this class. The constructor writes the
            // field directly, so construction raises no notification.
            private set => SetValue(ref _sheetName, value);
        }

        public bool IsSelected
        {
            // The visible selection is the AND of both flags. Example: _isSelected true with
            // IsInitialized false reads as false, and setting IsInitialized back to true makes it
            // read true again without touching _isSelected.
            get => _isSelected && IsInitialized;
            set => SetValue(ref _isSelected, value);
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                // A change to IsInitialized also changes what IsSelected returns, so the extra
                // notification keeps bound checkboxes in step. It fires only when SetValue reports
                // an actual change.
                if (SetValue(ref _isInitialized, value))
                {
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }
        #endregion
    }
}
