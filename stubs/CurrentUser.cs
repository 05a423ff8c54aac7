// ABP stand-in.
using System;
using System.Security.Claims;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Users
{
    public class CurrentUser : ICurrentUser, ITransientDependency
    {
        public bool IsAuthenticated => Id.HasValue;

        public Guid? Id => Guid.TryParse(FindClaim(ClaimTypes.NameIdentifier)?.Value, out var id) ? id : null;

        public string? UserName => FindClaim(ClaimTypes.Name)?.Value;

        public Claim? FindClaim(string claimType)
        {
            return (Thread.CurrentPrincipal as ClaimsPrincipal)?.FindFirst(claimType);
        }
    }
}
