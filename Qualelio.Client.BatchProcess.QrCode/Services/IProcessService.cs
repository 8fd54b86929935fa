/*
 * Runs the batch over library items asynchronously with a parent window; ExecuteCommand awaits it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface IProcessService {
        Task Process(Window parentWindow, IList<ILibraryItem> itemList);
    }
}
