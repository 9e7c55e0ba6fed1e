// Stand-in helper (no Unity counterpart): whether the device is offline (Application.internetReachability).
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
