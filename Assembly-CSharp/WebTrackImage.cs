/*
 * Holds a Facebook ID and a track name for a user track's preview object.
 */
using UnityEngine;

public class WebTrackImage : MonoBehaviour {

	public string facebookID;
	public string trackName;
}
