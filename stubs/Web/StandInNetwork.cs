// Stand-in helper (no Unity counterpart): whether the device is offline, from the host-set
// Application.internetReachability. Network stand-ins (WWW, Facebook, PlayFab, billing) fail then.
namespace UnityEngine
{
    internal static class StandInNetwork
    {
        internal const string OfflineError = "Cannot resolve destination host";

        internal static bool Offline
        {
            get { return Application.internetReachability == NetworkReachability.NotReachable; }
        }
    }
}
