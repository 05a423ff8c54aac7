// ABP stand-in.
namespace Volo.Abp.DependencyInjection
{
    public interface ITransientDependency
    {
    }
}
