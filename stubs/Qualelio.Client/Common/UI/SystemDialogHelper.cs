// Stand-in for the Qualelio client framework's standard dialogs and action-text helper.
using System.Collections.Generic;
using System.Linq;

namespace Qualelio.Client.Common.UI.Util
{
    public static class SystemDialogHelper
    {
        public static string ShowSelectFolderDialog(string description, string selectedPath = null)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = description, SelectedPath = selectedPath ?? string.Empty })
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        public static string ShowOpenFileDialogAsSingle(string title, string filter, string initialDirectory)
        {
            return ShowOpenFileDialog(title, filter, initialDirectory, false).FirstOrDefault();
        }

        public static IList<string> ShowOpenFileDialog(string title, string filter, string initialDirectory, bool isMultiselect)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = title,
                Filter = string.IsNullOrEmpty(filter) ? "*.*|*.*" : filter,
                InitialDirectory = initialDirectory ?? string.Empty,
                Multiselect = isMultiselect
            };
            return dialog.ShowDialog() == true ? dialog.FileNames : new string[0];
        }
    }

    public static class BaseActionTextHelper
    {
        public static string CreateActionNameTextCode(string actionCode)
        {
            return "app.action." + actionCode;
        }
    }
}
