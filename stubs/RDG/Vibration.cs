// Stand-in for RDG.Vibration (the Android vibration plugin, not available here): a request is
// only logged.
using UnityEngine;

namespace RDG
{
    public static class Vibration
    {
        public static void Vibrate(long milliseconds, int amplitude, bool cancel)
        {
            Debug.Log($"[Vibration] {milliseconds} ms");
        }
    }
}
