// ABP stand-in.
using System;
using System.Security.Claims;

namespace Volo.Abp.Users
{
    public interface ICurrentUser
    {
        bool IsAuthenticated { get; }

        Guid? Id { get; }

        string? UserName { get; }

        Claim? FindClaim(string claimType);
    }
}
