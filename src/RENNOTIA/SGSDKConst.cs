/*
 * Holds the game's SDK identity, the server addresses for the global and China builds, and a
 * release flag, all set in the asset.
 */
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// The build's SDK settings asset (Resources/SGSDKConst).
    /// </summary>
    public class SGSDKConst : ScriptableObject
    {
        public string GameId;
        public string GameKey;
        public string GameSecret;
        public string GameServer;
        public string GameServer_China;
        public string GameServer_China_Debug;
        public bool IsRelease;
    }
}
