// Stand-in for the Qualelio batch-process framework's WPF message resources (BatchProcess/Wpf/Resources/Locale/MessageList.resx).
using System.Resources;

namespace Qualelio.Client.BatchProcess.Wpf.Resources.Locale
{
    public class MessageList
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                return _resourceManager
                    ?? (_resourceManager = new ResourceManager("Qualelio.Client.BatchProcess.Wpf.Resources.Locale.MessageList", typeof(MessageList).Assembly));
            }
        }
    }
}
