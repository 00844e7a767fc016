using UnityEngine;

// Sits under a leaderboard entry's button, which invokes GetScoresReady.
public class LeaderboardHelper : MonoBehaviour {

	public string TrackID;
	public string CreatorID;
	public string TrackName;

	// Shows this track's scores.
	public void GetScoresReady()
	{
		WebCalls web = (WebCalls)FindObjectOfType(typeof(WebCalls));
		web.StartCoroutine(web.getSpecificScores(TrackID));
	}
}
