// Stand-in for the Qualelio batch-process framework's publish helpers: saved publish options and the sync of drawing attributes.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Wpf.Services
{
    public interface IViewModelSerializeService
    {
        void Save(object viewModel);
        void Restore(object viewModel);
    }

    /// <summary>Keeps the view model's [JsonProperty] options in a JSON file of the client home, one per view-model type.</summary>
    public class ViewModelSerializeService : IViewModelSerializeService
    {
        public void Save(object viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            string path = GetPath(viewModel);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(viewModel, Formatting.Indented));
        }

        public void Restore(object viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            string path = GetPath(viewModel);
            if (File.Exists(path))
            {
                JsonConvert.PopulateObject(File.ReadAllText(path), viewModel);
            }
        }

        private static string GetPath(object viewModel)
        {
            return Path.Combine(ClientSettings.HomePath, "ViewModels", viewModel.GetType().FullName + ".json");
        }
    }

    public interface ISyncAttrItemService
    {
        void Process(ILibraryItem item);
    }

    /// <summary>Writes the item's field values into its drawing's attributes ("ATTRIB name=value" lines of the AutoCAD stand-in's drawings).</summary>
    public class SyncAttrItemService : ISyncAttrItemService
    {
        public const string AttributePrefix = "ATTRIB ";

        private readonly LibraryStore _libraryStore;

        public SyncAttrItemService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public void Process(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, nameof(item));

            string localPath = _libraryStore.ToLocalPath(item.ServerRelativePath);
            if (!IOHelper.IsFileDrawing(localPath) || !File.Exists(localPath))
            {
                return;
            }
            string checkedOutBy = _libraryStore.GetData(item).CheckedOutBy;
            if (!String.IsNullOrEmpty(checkedOutBy) && checkedOutBy != _libraryStore.Settings.UserName)
            {
                throw new InvalidOperationException(item.Name + " is checked out by " + checkedOutBy);
            }
            var lineList = File.ReadAllLines(localPath).Where(line => !line.StartsWith(AttributePrefix, StringComparison.Ordinal)).ToList();
            lineList.AddRange(item.FieldValueList.Select(field => AttributePrefix + field.Key + "=" + field.Value));
            File.WriteAllLines(localPath, lineList);
            _libraryStore.Update(item.ServerRelativePath, data => data.Version++);
        }
    }
}
