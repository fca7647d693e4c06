namespace BRASATEC.Application
{
    /// <summary>
    /// This interface is implemented by any class to be included in the cache.
    /// It provides the cache the abilility to get memory sizes.
    /// </summary>
    public interface ICacheable
    {
        int MemorySize { get; }
        int SerializedSize { get; }
    }
}
