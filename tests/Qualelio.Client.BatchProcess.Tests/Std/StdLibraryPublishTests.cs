/*
 * Tests that run the library-publish pipeline step by step against a TestLibrary built from a
 * config dictionary, then read files, fields, statuses and references back from its store.
 * CreateCfg supplies the settings and CreateSourceList puts source items under /src with Title,
 * SourceStatus and Discipline fields. Publish resolves each service from the container and calls
 * them in a fixed order, running the copy steps only when isCopy is set. The status-service field
 * keeps the first instance resolved in a test, so a second Publish in the same test goes through
 * that same instance. Fields reads back an item's stored field dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.Commands;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.UI.Entity;
using Xunit;
using StdCfgService = Qualelio.Client.BatchProcess.Std.Services.ICfgService;

namespace Qualelio.Client.BatchProcess.Tests.Std
{
    /// <summary>
    /// Publish to the library: the services ProcessService adds, in its order, resolved from the container.
    /// </summary>
    public class StdLibraryPublishTests
    {
        // ProcessService is a single instance: the services it holds live as long as it (one per test here).
        private ISetItemListStatusService _setItemListStatusService;

        /// <summary>
        /// Builds the base config: the status field names, the publishing, published and
        /// source-published values, the release fields, Title as the PDF rename field, and every
        /// workflow switch on. The sheet-name key is added only when publishNameSheet is non-null.
        /// The four .Copy keys are added only when isCopy is true, so runs without them have no
        /// copy status at all.
        /// </summary>
        private static Dictionary<string, string> CreateCfg(bool isCopy, string publishNameSheet)
        {
            var cfg = new Dictionary<string, string>
            {
                ["Workflow.Item.Field.Status"] = "Status",
                ["Workflow.Item.Field.StatusSource"] = "SourceStatus",
                ["Workflow.Item.Status.Publishing"] = "5",
                ["App.BatchPublishManager.Item.Status.Published"] = "7",
                ["App.BatchPublishManager.Item.Status.SourcePublished"] = "8",
                ["Workflow.Item.Field.ReleaseTimeStamp"] = "Released",
                ["Workflow.Item.Field.ReleaseInit"] = "ReleasedBy",
                ["App.BatchPublishManager.Item.Field.PublishName.Rename.Pdf"] = "Title",
                ["App.BatchPublishManager.Item.Workflow.IsBeforePublishStatusEnabled"] = "true",
                ["App.BatchPublishManager.Item.Workflow.IsAfterPublishStatusEnabled"] = "true",
                ["App.BatchPublishManager.Item.Workflow.IsSetPublishedStatusEnabled"] = "true",
                ["App.BatchPublishManager.Item.Reference.IsAdd"] = "true"
            };
            if (publishNameSheet != null)
            {
                cfg["App.BatchPublishManager.Item.Field.PublishName.Sheet"] = publishNameSheet;
            }
            if (isCopy)
            {
                cfg["Workflow.Item.Field.Status.Copy"] = "CopyStatus";
                cfg["App.BatchPublishManager.Item.Status.Published.Copy"] = "9";
                cfg["App.BatchPublishManager.Item.Workflow.IsSetPublishedStatusEnabled.Copy"] = "true";
                cfg["App.BatchPublishManager.Item.Reference.IsAdd.Copy"] = "true";
            }
            return cfg;
        }

        /// <summary>
        /// The TestLibrary is given the Std plug-in assembly together with the config; each test
        /// disposes it through a using block.
        /// </summary>
        private static TestLibrary CreateLibrary(bool isCopy = false, string publishNameSheet = null)
        {
            return new TestLibrary(typeof(Qualelio.Client.BatchProcess.Std.PluginAction).Assembly, CreateCfg(isCopy, publishNameSheet));
        }

        /// <summary>
        /// Each name becomes one item under /src, and the returned list holds each item as read
        /// back from the store after its fields were set.
        /// </summary>
        private static IList<ILibraryItem> CreateSourceList(TestLibrary library, params string[] nameList)
        {
            var itemList = new List<ILibraryItem>();
            foreach (string name in nameList)
            {
                string path = "/src/" + name;
                // EndsWith here is case-sensitive, so "A.PDF" would be created through File rather
                // than Pdf.
                if (name.EndsWith(".pdf"))
                {
                    library.Pdf(path, 1);
                }
                else
                {
                    library.File(path);
                }
                // For "A.pdf" this sets Title "Plan A", SourceStatus "3" and Discipline "Civil";
                // the publish tests expect Title as the published PDF name and "3" as the value a
                // rollback restores.
                library.Store.Update(path, data =>
                {
                    data.Fields["Title"] = "Plan " + Path.GetFileNameWithoutExtension(name);
                    data.Fields["SourceStatus"] = "3";
                    data.Fields["Discipline"] = "Civil";
                });
                itemList.Add(library.Store.Get(path));
            }
            return itemList;
        }

        /// <summary>ProcessService.Process with its CreateActionList, one layer below the progress window.</summary>
        private List<ILibraryItem> Publish(TestLibrary library, IList<ILibraryItem> itemList, bool isCopy = false, Action lastStep = null,
            List<ILibraryFolder> uploadedFolderList = null)
        {
            // Both roots must be set before any step runs: /dest receives the main publish and
            // /copy the copy run, and the tests look for results under exactly these paths.
            library.Resolve<IDestPathService>().RootDestFolder = library.Folder("/dest");
            library.Resolve<IDestPathService>().RootDestFolderCopy = library.Folder("/copy");
            // The process cfg targets the library, publishes both PDFs and editable files, passes
            // an empty row list and enables copy creation only when isCopy is set.
            library.Resolve<IProcessCfgService>().Init(new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("cfg.process.std.publish.target", PublishTarget.Qualelio),
                new KeyValuePair<string, object>("cfg.process.std.publish.pdf", true),
                new KeyValuePair<string, object>("cfg.process.std.publish.editable", true),
                new KeyValuePair<string, object>("cfg.process.std.publish.item.list", new List<LibraryItemViewModel>()),
                new KeyValuePair<string, object>("cfg.process.std.publish.copy.create", isCopy),
                new KeyValuePair<string, object>("cfg.process.std.publish.target.copy", PublishTarget.Qualelio)
            });
            var token = CancellationToken.None;
            var uploadedItemList = new List<ILibraryItem>();
            // A caller can pass its own folder list, which the child-process test later reads
            // after AddItemList has filled it.
            uploadedFolderList = uploadedFolderList ?? new List<ILibraryFolder>();
            var uploadedItemListCopy = new List<ILibraryItem>();
            var localStorageRootPathService = library.Resolve<ILocalStorageRootPathService>();
            var setLibraryItemFieldService = library.Resolve<ISetLibraryItemFieldService>();
            var removeTempFileListService = library.Resolve<IRemoveTempFileListService>();
            var addItemListService = library.Resolve<IAddItemListService>();
            // The status service is resolved only on the first Publish of a test and then taken
            // from the field, so later runs in the same test share its instance.
            var setItemListStatusService = _setItemListStatusService = _setItemListStatusService ?? library.Resolve<ISetItemListStatusService>();
            var renameItemListService = library.Resolve<IRenameItemListService>();

            // Local storage paths for the main and the copy run are set up before any temp files
            // are removed or items fetched.
            localStorageRootPathService.InitLocalStorageRootSubFolderPath();
            localStorageRootPathService.InitLocalStorageRootSubFolderPathForCopy();
            setLibraryItemFieldService.Init(true);
            removeTempFileListService.Process();
            library.Resolve<IBeforePublishSetFieldService>().Process(itemList, token);
            library.Resolve<ISyncAttrItemListService>().Process(itemList, token);
            library.Resolve<IGetItemListService>().Process(itemList, token);
            library.Resolve<IExternalAppItemListService>().Process(itemList, token);
            // ToList hands the service a new list, so anything it does to that list leaves
            // itemList unchanged for the steps that follow.
            addItemListService.Process(itemList.ToList(), uploadedItemList, uploadedFolderList, token);
            library.Resolve<IAddReferenceItemListService>().Process(itemList, uploadedItemList, token);
            library.Resolve<IAfterPublishSetFieldStatusService>().Process(itemList, uploadedItemList, token);
            setItemListStatusService.Process(itemList, uploadedItemList, token);
            // The rename step is checked to be required before it runs, so a config that turns it
            // off fails here and not later on the renamed file names.
            Assert.True(renameItemListService.IsProcessRequired);
            renameItemListService.Process(itemList, uploadedItemList, token);
            // Copy steps run only after the whole main publish. They gather their uploads into a
            // separate list, which keeps them out of the returned list.
            if (isCopy)
            {
                library.Resolve<ICopyItemListService>().Process(token);
                addItemListService.ProcessCopy(itemList.ToList(), uploadedItemListCopy, new List<ILibraryFolder>(), token);
                library.Resolve<IAddReferenceItemListService>().ProcessCopy(itemList, uploadedItemListCopy, token);
                setItemListStatusService.ProcessCopy(itemList, uploadedItemListCopy, token);
            }
            // Field changes are committed after every upload and status step, so a failure
            // injected through lastStep happens after the commit, as the rollback test needs.
            setLibraryItemFieldService.Commit();
            (lastStep ?? removeTempFileListService.Process)();
            // Only the main run's uploads are returned; copy uploads stay in uploadedItemListCopy.
            return uploadedItemList;
        }

        /// <summary>
        /// Re-reads the item by path so the fields reflect the store after publishing.
        /// </summary>
        private static IDictionary<string, string> Fields(TestLibrary library, string path)
        {
            return library.Store.GetData(library.Store.Get(path)).Fields;
        }

        /// <summary>
        /// Three sources go in. Every one yields a PDF named from its Title under /dest/PDF, and
        /// only C.docx is also published as an editable file under /dest/DOC. Published items get
        /// status 7 and sources get source status 8. The DWG's local file gains an ATTRIB line,
        /// source A refers to /dest, and Plan C.pdf refers to its editable C.docx.
        /// </summary>
        [Fact]
        public void PublishToLibrary_UploadsRenamedFilesWithFieldsStatusesAndReferences()
        {
            using (var library = CreateLibrary())
            {
                IList<ILibraryItem> itemList = CreateSourceList(library, "A.pdf", "C.docx", "D.dwg");

                Publish(library, itemList);

                Assert.Contains("ATTRIB Title=Plan D", File.ReadAllLines(library.Store.ToLocalPath("/src/D.dwg")));
                Assert.Equal(new[] { "Plan A.pdf", "Plan C.pdf", "Plan D.pdf" }, Directory.GetFiles(library.Store.ToLocalPath("/dest/PDF")).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal(new[] { "C.docx" }, Directory.GetFiles(library.Store.ToLocalPath("/dest/DOC")).Select(Path.GetFileName));
                IDictionary<string, string> fields = Fields(library, "/dest/PDF/Plan A.pdf");
                Assert.Equal("Plan A", fields["Title"]);
                Assert.Equal("Civil", fields["Discipline"]);
                Assert.Equal("7", fields["Status"]);
                Assert.Equal("8", fields["SourceStatus"]);
                Assert.True(DateTime.TryParse(fields["Released"], out _));
                Assert.Equal(library.Store.Settings.UserId.ToString(), fields["ReleasedBy"]);
                Assert.Equal("7", Fields(library, "/dest/DOC/C.docx")["Status"]);
                Assert.Equal("8", Fields(library, "/src/A.pdf")["SourceStatus"]);
                Assert.Equal("8", Fields(library, "/src/C.docx")["SourceStatus"]);
                Assert.Contains("/dest", library.Store.GetData(library.Store.Get("/src/A.pdf")).ReferenceList);
                Assert.Equal(new[] { "/dest/DOC/C.docx" }, library.Store.GetData(library.Store.Get("/dest/PDF/Plan C.pdf")).ReferenceList);
            }
        }

        /// <summary>
        /// A.dwg would publish as Plan A.pdf, which already exists and is checked out by "other".
        /// That target keeps its checkout, B still publishes with status 7, and A's row stays Ready
        /// with an Info text naming Plan A.pdf.
        /// </summary>
        [Fact]
        public void RenamedTargetCheckedOutByAnotherUser_IsSkippedAndMarkedOnItsRow()
        {
            using (var library = CreateLibrary(false, "Title"))
            {
                IList<ILibraryItem> itemList = CreateSourceList(library, "A.dwg", "B.pdf");
                library.Pdf("/dest/PDF/Plan A.pdf", 1);
                library.Store.Update("/dest/PDF/Plan A.pdf", data => data.CheckedOutBy = "other");

                Publish(library, itemList);

                Assert.Equal("7", Fields(library, "/dest/PDF/Plan B.pdf")["Status"]);
                Assert.Equal("other", library.Store.GetData(library.Store.Get("/dest/PDF/Plan A.pdf")).CheckedOutBy);
                var itemViewModelService = library.Resolve<ILibraryItemViewModelService>();
                LibraryItemViewModel row = itemViewModelService.Create(itemList[0]);
                itemViewModelService.SetPublished(row);
                Assert.Equal(LibraryItemStatus.Ready, row.Status);
                Assert.Contains("Plan A.pdf", row.Info);
            }
        }

        /// <summary>
        /// With copy enabled, Single requires exactly one PDF anywhere under /copy. It carries copy
        /// status 9 from the .Copy config, keeps Discipline, and refers only to /copy/DOC/A.dwf.
        /// </summary>
        [Fact]
        public void PublishCopyToLibrary_UploadsCopyWithCopyStatusAndItsDwfReference()
        {
            using (var library = CreateLibrary(true))
            {
                IList<ILibraryItem> itemList = CreateSourceList(library, "A.pdf", "A.dwf");

                Publish(library, itemList, true);

                string copyPath = Directory.GetFiles(library.Store.ToLocalPath("/copy"), "*.pdf", SearchOption.AllDirectories).Single();
                string copyServerPath = library.Store.ToServerRelativePath(copyPath);
                IDictionary<string, string> fields = Fields(library, copyServerPath);
                Assert.Equal("9", fields["CopyStatus"]);
                Assert.Equal("Civil", fields["Discipline"]);
                Assert.Equal(new[] { "/copy/DOC/A.dwf" }, library.Store.GetData(library.Store.Get(copyServerPath)).ReferenceList);
            }
        }

        /// <summary>
        /// The injected last step throws after the commit has already set SourceStatus to 8, and
        /// Rollback then brings it back to the "3" written by CreateSourceList.
        /// </summary>
        [Fact]
        public void Rollback_AfterFailingStep_RestoresBeforePublishStatus()
        {
            using (var library = CreateLibrary())
            {
                IList<ILibraryItem> itemList = CreateSourceList(library, "A.pdf");

                // ExecuteCommand: a failing step -> ProcessService.Rollback (before-publish status enabled, target the library).
                Assert.Throws<IOException>(() => Publish(library, itemList, false, () => throw new IOException("temp folder locked")));
                library.Resolve<IBeforePublishSetFieldService>().Rollback(itemList);

                Assert.Equal("3", Fields(library, "/src/A.pdf")["SourceStatus"]);
            }
        }

        /// <summary>
        /// The first run publishes A with a copy, then Plan A.pdf's status is set to "1" by hand.
        /// The second run has no copy and publishes only B, leaving Plan A.pdf at "1". Plan B.pdf
        /// gets status 7 and no CopyStatus, and source B gets 8.
        /// </summary>
        [Fact]
        public void SecondPublish_AfterCopy_UsesSourceStatusAndLeavesFirstRunFiles()
        {
            using (var library = CreateLibrary(true))
            {
                Publish(library, CreateSourceList(library, "A.pdf"), true);
                library.Store.Update("/dest/PDF/Plan A.pdf", data => data.Fields["Status"] = "1");

                List<ILibraryItem> uploadedItemList = Publish(library, CreateSourceList(library, "B.pdf"));

                // Only files are kept and each is looked up again by UniqueId, so any uploaded
                // folders drop out and the path is the store's current one.
                Assert.Equal(new[] { "/dest/PDF/Plan B.pdf" }, uploadedItemList.OfType<ILibraryFile>().Select(i => library.Store.Get(i.UniqueId).ServerRelativePath));
                Assert.Equal("1", Fields(library, "/dest/PDF/Plan A.pdf")["Status"]);
                Assert.Equal("7", Fields(library, "/dest/PDF/Plan B.pdf")["Status"]);
                Assert.False(Fields(library, "/dest/PDF/Plan B.pdf").ContainsKey("CopyStatus"));
                Assert.Equal("8", Fields(library, "/src/B.pdf")["SourceStatus"]);
            }
        }

        /// <summary>
        /// "published" cannot be parsed as a copy status, so the first copy run throws
        /// FormatException. A following run without a copy must still set status 7 and source
        /// status 8 through the same status-service instance.
        /// </summary>
        [Fact]
        public void SecondPublish_AfterCopyStatusFailedToParse_StillSetsSourceStatus()
        {
            using (var library = CreateLibrary(true))
            {
                // The setting is changed in the saved ClientSettings, and the FormatException
                // shows that the publish steps read it from there.
                ClientSettings settings = ClientSettings.Load();
                settings.Cfg["App.BatchPublishManager.Item.Status.Published.Copy"] = "published";
                settings.Save();
                Assert.Throws<FormatException>(() => Publish(library, CreateSourceList(library, "A.pdf"), true));

                Publish(library, CreateSourceList(library, "B.pdf"));

                Assert.Equal("7", Fields(library, "/dest/PDF/Plan B.pdf")["Status"]);
                Assert.Equal("8", Fields(library, "/src/B.pdf")["SourceStatus"]);
            }
        }

        /// <summary>
        /// An override of 12 set on the Std config service wins over the configured published
        /// status of 7.
        /// </summary>
        [Fact]
        public void PublishedStatusOverride_FromArgumentFile_IsWritten()
        {
            using (var library = CreateLibrary())
            {
                library.Resolve<StdCfgService>().SetOverrideParamValue("App.BatchPublishManager.Item.Status.Published", 12);

                Publish(library, CreateSourceList(library, "A.pdf"));

                Assert.Equal("12", Fields(library, "/dest/PDF/Plan A.pdf")["Status"]);
            }
        }

        /// <summary>
        /// Three sources publish three PDFs under /dest/PDF, C.docx included through its PDF. The
        /// argument file built from the uploaded folders must name /dest as destination, mark a
        /// child process and expand to exactly those three PDFs.
        /// </summary>
        [Fact]
        public void ChildProcessArgumentFile_ListsThePdfsOfTheUploadedPdfFoldersAndTheDestFolder()
        {
            using (var library = CreateLibrary())
            {
                var uploadedFolderList = new List<ILibraryFolder>();
                Publish(library, CreateSourceList(library, "A.pdf", "B.pdf", "C.docx"), false, null, uploadedFolderList);
                // ExecuteCommand cannot be built under Mono (IProcessService and IMsgDialogService take WPF types): its child-process
                // method reads only these two services.
                object command = FormatterServices.GetUninitializedObject(typeof(ExecuteCommand));
                // GetUninitializedObject runs no constructor, so only these two private fields are
                // set. They are looked up by exact name, so GetField returns null if they are
                // renamed and SetValue then throws.
                typeof(ExecuteCommand).GetField("_cfgService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, library.Resolve<StdCfgService>());
                typeof(ExecuteCommand).GetField("_destinationPathService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, library.Resolve<IDestPathService>());

                var argFilePath = (string)typeof(ExecuteCommand).GetMethod("CreateCommandArgForChildProcess", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(command, new object[] { uploadedFolderList, "Qualelio.Client.BatchProcess.PdfMerge" });
                // The argument file path is handed to the loader, which parses it back into
                // command args the same way a child process receives them.
                BatchProcessCommandArgs args = library.Resolve<IBatchProcessLoaderAction>().ProcessCommandArgFile(argFilePath);

                Assert.Equal("/dest", args.DestFolder.ServerRelativePath);
                Assert.True(args.IsChildProcess);
                Assert.Equal(new[] { "/dest/PDF/Plan A.pdf", "/dest/PDF/Plan B.pdf", "/dest/PDF/Plan C.pdf" },
                    library.Resolve<ILibraryItemLookupService>().GetFullLibraryItemList(args.LibraryItemList).Select(i => i.ServerRelativePath).OrderBy(p => p));
            }
        }
    }
}
