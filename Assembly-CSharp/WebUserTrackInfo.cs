/*
 * Holds a user track's ID, location type and TrackInfo, the text the example passes to
 * SetUpUserTrack.
 */
using UnityEngine;

public class WebUserTrackInfo : MonoBehaviour {

	public string facebookID;
	public string locationType;
	public string TrackInfo;
}
