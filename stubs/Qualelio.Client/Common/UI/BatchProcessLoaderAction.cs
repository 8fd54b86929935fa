// Stand-in for the Qualelio client's argument files of batch plug-ins: JSON with the destination folder and the items' paths.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Entity;

namespace Qualelio.Client.Common.UI.Entity
{
    public class BatchProcessCommandArgs
    {
        public ILibraryFolder DestFolder { get; set; }
        public IList<ILibraryItem> LibraryItemList { get; set; } = new List<ILibraryItem>();
        public bool IsChildProcess { get; set; }
        public string ProcessName { get; set; }
        public int StatusIdPublished { get; set; }
        public string ChildProcessList { get; set; }
        public string ParamList { get; set; }
    }
}

namespace Qualelio.Client.Common.UI.Action
{
    public interface IBatchProcessLoaderAction
    {
        BatchProcessCommandArgs ProcessCommandArgFile(string argFilePath);
        string CreateCommandArgFile(BatchProcessCommandArgs args);
    }

    public class BatchProcessLoaderAction : IBatchProcessLoaderAction
    {
        private readonly LibraryStore _libraryStore;

        public BatchProcessLoaderAction(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public BatchProcessCommandArgs ProcessCommandArgFile(string argFilePath)
        {
            if (!File.Exists(argFilePath))
            {
                return null;
            }
            var file = JsonConvert.DeserializeObject<ArgFile>(File.ReadAllText(argFilePath));
            return new BatchProcessCommandArgs
            {
                DestFolder = file.DestFolder == null ? null : _libraryStore.Get(file.DestFolder) as ILibraryFolder,
                LibraryItemList = file.LibraryItemList.Select(path => _libraryStore.Get(path)).Where(item => item != null).ToList(),
                IsChildProcess = file.IsChildProcess,
                ProcessName = file.ProcessName,
                StatusIdPublished = file.StatusIdPublished,
                ChildProcessList = file.ChildProcessList,
                ParamList = file.ParamList
            };
        }

        public string CreateCommandArgFile(BatchProcessCommandArgs args)
        {
            var file = new ArgFile
            {
                DestFolder = args.DestFolder?.ServerRelativePath,
                LibraryItemList = (args.LibraryItemList ?? new List<ILibraryItem>()).Select(item => item.ServerRelativePath).ToList(),
                IsChildProcess = args.IsChildProcess,
                ProcessName = args.ProcessName,
                StatusIdPublished = args.StatusIdPublished,
                ChildProcessList = args.ChildProcessList,
                ParamList = args.ParamList
            };
            string path = Path.Combine(Path.GetTempPath(), "qualelio-args-" + System.Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, JsonConvert.SerializeObject(file, Formatting.Indented));
            return path;
        }

        private class ArgFile
        {
            public string DestFolder { get; set; }
            public List<string> LibraryItemList { get; set; } = new List<string>();
            public bool IsChildProcess { get; set; }
            public string ProcessName { get; set; }
            public int StatusIdPublished { get; set; }
            public string ChildProcessList { get; set; }
            public string ParamList { get; set; }
        }
    }
}
