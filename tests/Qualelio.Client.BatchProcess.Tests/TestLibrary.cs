/*
 * Builds a throwaway client home for plug-in tests. The constructor points the home environment
 * variable at a fresh temp folder, saves settings with any given configuration entries, creates
 * the library root, then opens a store and builds the plug-in's container. Helpers write folders,
 * PDFs and text files under a server-relative path and return the store's entry for each. Dispose
 * releases the container, restores the previous variable and deletes the folder. Test parallelism
 * is off for the assembly because the environment variable is process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autofac;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Qualelio.Client.Common.Autofac;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualelio.Client.BatchProcess.Tests
{
    /// <summary>
    /// A temporary client home (settings file, library folder, local storage) and the container the host builds for a plug-in.
    /// </summary>
    public sealed class TestLibrary : IDisposable
    {
        /// <summary>
        /// Value of the home variable before construction, possibly null; Dispose writes it back so
        /// later tests see the original home.
        /// </summary>
        private readonly string _previousHome;

        public TestLibrary(Assembly pluginAssembly, IDictionary<string, string> cfg = null)
        {
            HomePath = Path.Combine(Path.GetTempPath(), "qualelio-test-" + Guid.NewGuid().ToString("N"));
            // The old value is captured before it is overwritten, and the variable is set before
            // settings load and before the store and container are created.
            _previousHome = Environment.GetEnvironmentVariable(ClientSettings.HomeVariable);
            Environment.SetEnvironmentVariable(ClientSettings.HomeVariable, HomePath);
            var settings = ClientSettings.Load();
            // A null cfg adds nothing; each key is set through the indexer, so existing entries
            // are replaced rather than duplicated.
            foreach (var pair in cfg ?? new Dictionary<string, string>())
            {
                settings.Cfg[pair.Key] = pair.Value;
            }
            settings.Save();
            Directory.CreateDirectory(settings.LibraryRoot);
            Store = new LibraryStore();
            Container = PluginContainerBuilder.Build(pluginAssembly);
        }

        public string HomePath { get; }
        public LibraryStore Store { get; }
        public IContainer Container { get; }

        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        public ILibraryFolder Folder(string serverRelativePath)
        {
            Directory.CreateDirectory(Store.ToLocalPath(serverRelativePath));
            // The directory is created first so Get finds a real folder on disk.
            return (ILibraryFolder)Store.Get(serverRelativePath);
        }

        public ILibraryFile Pdf(string serverRelativePath, int pageCount, string bookmark = null)
        {
            string localPath = Store.ToLocalPath(serverRelativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
            // The page text comes from the file name, e.g. "docs/Report.pdf" with 2 pages gives
            // "Report page 1" and "Report page 2".
            WritePdf(localPath, pageCount, Path.GetFileNameWithoutExtension(localPath), bookmark);
            return (ILibraryFile)Store.Get(serverRelativePath);
        }

        public ILibraryFile File(string serverRelativePath, string text = "content")
        {
            string localPath = Store.ToLocalPath(serverRelativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
            System.IO.File.WriteAllText(localPath, text);
            return (ILibraryFile)Store.Get(serverRelativePath);
        }

        public static void WritePdf(string path, int pageCount, string text, string bookmark = null)
        {
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var document = new Document(PageSize.A4);
                PdfWriter writer = PdfWriter.GetInstance(document, stream);
                document.Open();
                for (int page = 1; page <= pageCount; page++)
                {
                    if (page > 1)
                    {
                        document.NewPage();
                    }
                    document.Add(new Paragraph(text + " page " + page));
                    // Only one outline entry is made, while the last page is current; with
                    // pageCount 3 it is created on page 3.
                    if (bookmark != null && page == pageCount)
                    {
                        new PdfOutline(writer.RootOutline, new PdfDestination(PdfDestination.FIT), bookmark);
                    }
                }
                document.Close();
            }
        }

        public void Dispose()
        {
            Container.Dispose();
            Environment.SetEnvironmentVariable(ClientSettings.HomeVariable, _previousHome);
            try
            {
                // An IOException from deletion is swallowed so leftover locked files do not fail
                // the test; other exceptions still propagate.
                Directory.Delete(HomePath, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
