// Stand-in for the Flurry analytics agent: it logs each call and sends nothing.
using UnityEngine;

public class FlurryAgent
{
	public void onStartSession(string apiKey) { Debug.Log("Flurry: session started"); }
	public void onPageView() { Debug.Log("Flurry: page view"); }
	public void onEndSession() { Debug.Log("Flurry: session ended"); }
	public void logEvent(string eventName) { Debug.Log("Flurry: " + eventName); }
}
