/*
 * Bundles a stored value with an expiry time and a finished flag.
 */
namespace BrasaRex.SAL
{
    using System;
    public class CacheEntry
    {
        public bool IsFinished { get; set; }
        public DateTime ExpireTime { get; set; }
        public object Value { get; set; }
    }
}
