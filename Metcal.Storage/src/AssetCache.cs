using System;

namespace Metcal.Storage
{
    /// <summary>The last asset a storage looked up, current for a number of seconds.</summary>
    public class AssetCache
    {
        private readonly DateTime _expires;

        public AssetCache(IAsset asset, int lifetimeSeconds)
        {
            Asset = asset;
            _expires = DateTime.UtcNow.AddSeconds(lifetimeSeconds);
        }

        public IAsset Asset { get; }

        public bool IsExpired => DateTime.UtcNow >= _expires;
    }
}
