// Stand-in for the Google Universal Analytics tracker plug-in that the game's Analytics component holds
// (Analytics.gua): it sends nothing; each event hit is printed and kept in `hits`.
using System.Collections.Generic;
using UnityEngine;

public class GoogleUniversalAnalytics
{
	public readonly string trackingID;
	public readonly List<string> hits = new List<string>();

	public GoogleUniversalAnalytics(string trackingID)
	{
		this.trackingID = trackingID;
	}

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		string hit = eventCategory + "/" + eventAction + "/" + eventLabel + "=" + eventValue;
		lock (hits) hits.Add(hit);
		Debug.Log("Analytics hit " + hit);
	}
}
