// Stand-in for the Qualelio client's plug-in launcher: starts the running host program again with the child plug-in and its argument file.
using System.Diagnostics;
using System.Reflection;
using Qualelio.Client.Common.UI.Action;

namespace Qualelio.Client.BatchProcess.Services
{
    public interface IPluginStartService
    {
        void StartPlugin(string commandArgFile, bool isWaitForInputIdle);
    }

    public class PluginStartService : IPluginStartService
    {
        private readonly IBatchProcessLoaderAction _batchProcessLoaderAction;

        public PluginStartService(IBatchProcessLoaderAction batchProcessLoaderAction)
        {
            _batchProcessLoaderAction = batchProcessLoaderAction;
        }

        public void StartPlugin(string commandArgFile, bool isWaitForInputIdle)
        {
            string pluginName = _batchProcessLoaderAction.ProcessCommandArgFile(commandArgFile).ProcessName;
            var process = Process.Start(new ProcessStartInfo(Assembly.GetEntryAssembly().Location,
                "\"" + pluginName + "\" \"" + commandArgFile + "\"") { UseShellExecute = false });
            if (isWaitForInputIdle && process != null)
            {
                process.WaitForInputIdle();
            }
        }
    }
}
