// Stand-in for the Qualelio batch-process framework's publish entities (publish target, local files of a run, AutoCAD run parameters).
using System;
using System.Collections.Generic;
using System.Linq;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Entities
{
    public enum PublishTarget
    {
        Qualelio,
        LocalDisk
    }

    public class LocalFileItem : ICloneable
    {
        public ILibraryItem LibraryItem { get; set; }
        public string LocalPath { get; set; }
        public string Name { get; set; }
        public List<SheetItem> SheetList { get; set; }

        public object Clone()
        {
            var clone = (LocalFileItem)MemberwiseClone();
            clone.SheetList = SheetList?.Select(sheet => new SheetItem { Name = sheet.Name, OrderIndex = sheet.OrderIndex, IsInitialized = sheet.IsInitialized }).ToList();
            return clone;
        }
    }

    public class AutoCadParam
    {
        public IReadOnlyList<LocalFileItem> ItemList { get; set; }
        public bool IsCreatePdf { get; set; }
        public bool IsSeparatePdf { get; set; }
        public bool IsRenameLayout { get; set; }
        public bool IsCreateCopyEnabled { get; set; }
        public bool IsCreateCopy { get; set; }
        public bool IsDeleteSign { get; set; }
        public bool IsDeleteSignForCopy { get; set; }
    }
}
