// Stand-in for the Google Analytics v3 component: screen hits are kept until dispatched, and dispatching logs them.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>Hits logged and not yet dispatched.</summary>
	public List<string> pendingHits = new List<string>();

	public void StartSession()
	{
		Debug.Log("Analytics: session started");
	}

	public void LogScreen(string title)
	{
		pendingHits.Add("screen " + title);
		Debug.Log("Analytics: screen \"" + title + "\" kept until dispatch");
	}

	public void DispatchHits()
	{
		Debug.Log("Analytics: dispatching " + pendingHits.Count + " hit(s)");
		foreach (string hit in pendingHits) Debug.Log("Analytics hit: " + hit);
		pendingHits.Clear();
	}
}
