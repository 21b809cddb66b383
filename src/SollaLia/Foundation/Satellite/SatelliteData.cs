/*
 * Unity ScriptableObject asset holding a platform name, game ID, server URL and hash key.
 */
using UnityEngine;


namespace SollaLia.Foundation.Satellite
{
    public class SatelliteData : ScriptableObject
    {
        public string Platform;
        public int GameID;
        public string SatelliteURL;
        public string SatelliteHashKey;
    }

}
