// Stand-in for the store's billing service: no store is reached and nothing is ever paid, so no
// purchase callback comes from it; it only counts the resumes it is told of.
using UnityEngine;

public static class AndroidInAppPurchase
{
	public static int ResumedCount { get; private set; }

	public static void OnApplicationResumed()
	{
		ResumedCount++;
		Debug.Log("Billing: application resumed");
	}
}
