// ABP stand-in.
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;

namespace Volo.Abp.Caching
{
    public interface IDistributedCache<TCacheItem>
    {
        Task<TCacheItem?> GetAsync(string key);

        Task SetAsync(string key, TCacheItem item, DistributedCacheEntryOptions? options = null);
    }
}
