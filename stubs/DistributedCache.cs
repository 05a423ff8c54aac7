// ABP stand-in.
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;

namespace Volo.Abp.Caching
{
    public class DistributedCache<TCacheItem> : IDistributedCache<TCacheItem>
    {
        private static readonly string KeyPrefix = typeof(TCacheItem).FullName + ":";
        private readonly IDistributedCache _cache;

        public DistributedCache(IDistributedCache cache)
        {
            _cache = cache;
        }

        public async Task<TCacheItem?> GetAsync(string key)
        {
            var bytes = await _cache.GetAsync(KeyPrefix + key);
            return bytes == null ? default : JsonSerializer.Deserialize<TCacheItem>(bytes);
        }

        public Task SetAsync(string key, TCacheItem item, DistributedCacheEntryOptions? options = null)
        {
            // Missing options mean no expiry here, whereas ABP falls back to its global entry
            // options.
            return _cache.SetAsync(KeyPrefix + key, JsonSerializer.SerializeToUtf8Bytes(item), options ?? new DistributedCacheEntryOptions());
        }
    }
}
