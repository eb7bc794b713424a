// Stand-in for the Google Analytics plug-in (not its code, and no analytics service): each hit is
// printed on one line and kept for reading.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>Every line logged, oldest first.</summary>
	public readonly List<string> Hits = new List<string>();

	void Hit(string line)
	{
		Hits.Add(line);
		Debug.Log("Analytics: " + line);
	}

	public void LogScreen(string title) => Hit("screen " + title);
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
		Hit("event " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
	public void LogException(string exceptionDescription, bool isFatal) => Hit("exception " + exceptionDescription + (isFatal ? " (fatal)" : ""));
}
