// Stand-in for the Qualelio client framework's server URL helper.
namespace Qualelio.Client.Common.Util
{
    public static class UriHelper
    {
        public static string CreateParentUrl(string serverRelativePath)
        {
            return Qualelio.Client.Common.Service.LibraryStore.GetParentPath(serverRelativePath);
        }
    }
}
