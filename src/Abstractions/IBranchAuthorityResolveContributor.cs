/*
 * One named step of branch resolution that reads and writes the shared resolve context.
 */
using System.Threading.Tasks;

namespace EvviRel.BranchAuthority.Abstractions
{
    public interface IBranchAuthorityResolveContributor
    {
        string Name { get; }

        Task ResolveAsync(IBranchAuthorityResolveContext context);
    }
}
