using UnityEngine;
using SimpleFramework.Manager;

namespace PathologicalGames
{
    /// <summary>
    /// Utilities used when using PoolManager spawned objects.
    /// </summary>
    public static class PoolManagerUtils
    {
        /// <summary>
        /// Equivalent of object.SetActive(state) done via PoolManagerUtils for static access.
        /// </summary>
        internal static void SetActive(GameObject obj, bool state)
        {
            // Static wrapper so pool code can toggle objects through PoolManagerUtils.
            obj.SetActive(state);
        }

        #region v1.1
        /// <summary>
        /// Mimic GameObject property that was renamed between Unity v3.x to Unity v4.x.
        /// </summary>
        internal static bool activeInHierarchy(GameObject obj)
        {
            // Static accessor for the object's hierarchy-active state.
            return obj.activeInHierarchy;
        }
        #endregion

    }
}
