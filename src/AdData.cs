/*
 * Serializable interstitial timing settings. AdController reads showDelay as the seconds
 * DelayedInterstitial waits before trying to show one.
 */
using UnityEngine;

[System.Serializable]
public class AdData
{
	public InterStitialData interstitials;

	[System.Serializable]
	public class InterStitialData
	{
		public float delayFirst = 10f;
		public float delayBetween = 10f;
		public float showDelay = 0.4f;
	}
}
