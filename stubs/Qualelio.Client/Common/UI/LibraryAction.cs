// Stand-in for the Qualelio client's library tree dialog: the standard folder dialog opened on the local library root.
using System.IO;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Control;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.Common.UI.Control
{
    public enum TreeSelectionMode
    {
        Folder
    }
}

namespace Qualelio.Client.Common.UI.Action
{
    public interface ILibraryAction
    {
        object Get(bool isRootVisible, TreeSelectionMode selectionMode, string actionCode);
    }

    public class LibraryAction : ILibraryAction
    {
        private readonly LibraryStore _libraryStore;
        private readonly ILocalizationService _localizationService;

        public LibraryAction(LibraryStore libraryStore, ILocalizationService localizationService)
        {
            _libraryStore = libraryStore;
            _localizationService = localizationService;
        }

        public object Get(bool isRootVisible, TreeSelectionMode selectionMode, string actionCode)
        {
            string rootPath = _libraryStore.RootPath;
            string path = SystemDialogHelper.ShowSelectFolderDialog(_localizationService.GetText(BaseActionTextHelper.CreateActionNameTextCode(actionCode)), rootPath);
            if (string.IsNullOrEmpty(path) || !Path.GetFullPath(path).StartsWith(rootPath, System.StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return _libraryStore.Get(_libraryStore.ToServerRelativePath(path));
        }
    }
}
