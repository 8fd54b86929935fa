/*
 * Asynchronous operations over an item list with a WPF owner window; Process returns library
 * folders, while Rollback returns only a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface IProcessService {
        Task<IList<ILibraryFolder>> Process(Window parentWindow, IList<ILibraryItem> itemList);
        Task Rollback(Window parentWindow, IList<ILibraryItem> itemList);
    }
}
