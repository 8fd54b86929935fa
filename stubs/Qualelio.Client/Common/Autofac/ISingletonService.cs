// Stand-in for the Qualelio client framework's marker of single-instance services.
namespace Qualelio.Client.Common.Autofac.Entities
{
    public interface ISingletonService
    {
    }
}
