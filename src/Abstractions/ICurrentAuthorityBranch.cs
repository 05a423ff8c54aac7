/*
 * Current branch view. Change returns a handle, and disposing it restores the outer branch,
 * including across nested scopes, as the tests check.
 */
using System;

namespace EvviRel.BranchAuthority.Abstractions
{
    public interface ICurrentAuthorityBranch
    {
        bool IsAvailable { get; }

        Guid? Id { get; }

        string? Name { get; }

        IDisposable Change(Guid? id, string? name = null);
    }
}
