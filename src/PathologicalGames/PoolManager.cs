using SimpleFramework.Manager;

namespace PathologicalGames
{
    /// <summary>
    /// A container holding the SpawnPools present in the Scene.
    /// </summary>
    public static class PoolManager
    {
        /// <summary>
        /// Static registry shared by all scenes' spawn pools.
        /// </summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}
