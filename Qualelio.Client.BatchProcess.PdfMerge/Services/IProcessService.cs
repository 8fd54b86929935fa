/*
 * Asynchronous entry point that ExecuteCommand awaits with the owner window and the copied list of
 * items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IProcessService
    {
        Task Process(Window parentWindow, IReadOnlyList<ILibraryItem> itemList);
    }
}
