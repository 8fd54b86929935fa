// Stand-in for the Qualelio client's shared message resources (Locale/MessageList.resx).
using System.Resources;

namespace Qualelio.Client.Locale
{
    public class MessageList
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                return _resourceManager
                    ?? (_resourceManager = new ResourceManager("Qualelio.Client.Locale.MessageList", typeof(MessageList).Assembly));
            }
        }
    }
}
