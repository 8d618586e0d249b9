/*
 * Generic cache contract: Put reports success as a bool, Get reads by key, and ClearValue takes a
 * value rather than a key.
 */
namespace bellalio
{
    public interface ICache<TKey, TValue>
    {
        bool Put(TKey key, TValue value);
        void ClearValue(TValue value);
        TValue Get(TKey key);
    }
}
