/*
 * Returns item names; the GetItemName overloads add a field name, then a file extension and
 * integer index, and a separate method lists required field names.
 */
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface INameService {
        string GetItemName(ILibraryItem item);
        string GetItemNameCopy(ILibraryItem item);
        string GetItemName(ILibraryItem item, string fieldName);
        string GetItemName(ILibraryItem item, string fieldName, string fileExt, int index);
        List<string> GetRequiredFieldNameList();
    }
}
