// Stand-in for the ad network's Unity package: no ads are shown here, so no placement is ready
// unless a test's own call adds it to Ready.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static readonly HashSet<string> Ready = new HashSet<string> ();
		public static bool IsReady (string placementId) => Ready.Contains (placementId);
	}
}
