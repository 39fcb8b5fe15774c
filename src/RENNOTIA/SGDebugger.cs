/*
 * Writes a warning log only when SGData.IsRelease is false.
 */
using UnityEngine;

namespace RENNOTIA
{
    public class SGDebugger
    {
        public static void Debugger(string _log)
        {
            if (SGData.IsRelease) return;
            Debug.LogWarning(_log);
        }
    }
}
