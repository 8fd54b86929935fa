// Stand-in for the Qualelio client's sheet services: temporary download paths and the sheets of a workbook or drawing.
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.Common.Service
{
    public interface ILocalStorageLibraryTempService
    {
        string CreateTempPath(ILibraryItem item);
    }

    public class LocalStorageLibraryTempService : ILocalStorageLibraryTempService
    {
        // A folder of its own under a new temporary folder (which the caller deletes) of the local storage.
        public string CreateTempPath(ILibraryItem item)
        {
            return Path.Combine(ClientSettings.Load().LocalStorageRoot, "Temp", Guid.NewGuid().ToString("N"), item.UniqueId.ToString("N"));
        }
    }

    public interface IFileSheetListService
    {
        IList<SheetItem> Create(string localPath);
    }

    public class FileSheetListService : IFileSheetListService
    {
        // Worksheets of a workbook (hidden ones are not initialised: they are not printed), layouts of a drawing (from the AutoCAD stand-in).
        public IList<SheetItem> Create(string localPath)
        {
            if (IOHelper.IsFileDrawing(localPath))
            {
                return CadDrawing.ReadLayoutList(localPath);
            }
            var sheetList = new List<SheetItem>();
            if (IOHelper.IsFileExcel(localPath))
            {
                using (var stream = File.Open(localPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                {
                    do
                    {
                        sheetList.Add(new SheetItem
                        {
                            Name = reader.Name,
                            OrderIndex = sheetList.Count,
                            IsInitialized = String.Equals(reader.VisibleState, "visible", StringComparison.OrdinalIgnoreCase)
                        });
                    }
                    while (reader.NextResult());
                }
            }
            return sheetList;
        }
    }
}
