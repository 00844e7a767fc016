/*
 * Starts a Flurry analytics session and logs a page view when the behaviour starts, restarts the
 * session on resume, and ends it on pause or quit.
 */
using UnityEngine;

public class FlurryController : MonoBehaviour
{
    /// <summary>
    /// Static, so all instances share one agent, which each Awake replaces.
    /// </summary>
    static FlurryAgent flurry;

    // Use this for initialization
    void Awake()
    {
        flurry = new FlurryAgent();
    }

    // Use this for initialization
    void Start()
    {
        flurry.onStartSession("YOUR_FLURRY_API_KEY");
        flurry.onPageView();
    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            flurry.onStartSession("YOUR_FLURRY_API_KEY");
        }
        else {
            if (flurry != null)
            {
                flurry.onEndSession();
            }
        }
    }

    public void OnApplicationQuit()
    {
        flurry.onEndSession();
    }
}
