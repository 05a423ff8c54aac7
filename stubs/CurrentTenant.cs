// ABP stand-in.
using System;
using System.Security.Claims;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy
{
    public class CurrentTenant : ICurrentTenant, ITransientDependency
    {
        /// <summary>
        /// Read from a claim here, whereas ABP reads its tenant accessor.
        /// </summary>
        public Guid? Id => Guid.TryParse((Thread.CurrentPrincipal as ClaimsPrincipal)?.FindFirst("tenantid")?.Value, out var id) ? id : null;
    }
}
