/*
 * Static registry mapping each LoginSociety value to one SatelliteLogin implementation.
 * RegisterPlugin stores a plugin under the society's integer value. GetInstance looks that value
 * up and falls back to a new NullLogin when none is registered.
 */
using System.Collections.Generic;

namespace SollaLia.Foundation.Satellite
{
    internal static class LoginPlugins
    {
        private static Dictionary<int, SatelliteLogin> _plugins
                = new Dictionary<int, SatelliteLogin>();

        public static SatelliteLogin GetInstance(LoginSociety societyNumber)
        {
            SatelliteLogin plugin;

            if (_plugins.TryGetValue((int)societyNumber, out plugin))
            {
                return plugin;
            }
            else
            {
                return new NullLogin();
            }
        }

        public static void RegisterPlugin(LoginSociety societyNumber
                                         , SatelliteLogin plugin)
        {
            // The first registration for a society wins; later calls for the same society are
            // ignored without error.
            if (_plugins.ContainsKey((int)societyNumber) == false)
            {
                _plugins.Add((int)societyNumber, plugin);
            }
        }
    }
}
