// Stand-in for the Qualelio client framework's permission codes.
namespace Qualelio.Client.Common.Constants
{
    public static class PermissionCode
    {
        public const string LibraryAdd = "library.add";
    }
}
